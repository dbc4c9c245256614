/*
 * Code-behind for a modal dialog bound to a CopyConfigurationViewModel; its button handler closes
 * the hosting window and then runs the view model's Apply command.
 */
using System.Windows;
using System.Windows.Controls;
using CyvaVan.Core.ViewModels.ModalDialog;

namespace CyvaVan.Win7.Views.ModalDialogs
{
    /// <summary>
    /// Interaction logic for CopyConfigurationView.xaml
    /// </summary>
    public partial class CopyConfigurationView
    {
        public CopyConfigurationView()
        {
            InitializeComponent();
        }

        public CopyConfigurationView(CopyConfigurationViewModel context)
            : this()
        {
            DataContext = context;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Closing happens before Apply, so the command runs once the dialog is already closed.
            Window.GetWindow(this).Close();
            (this.DataContext as CopyConfigurationViewModel).Apply.Execute(null);
        }
    }
}
