/*
 * Updates-available dialog content. The view model constructor loads the XAML and sets the data
 * context, and the button handler closes the host window.
 */
using CyvaVan.Core.ViewModels.ModalDialog;
using System.Windows;
using System.Windows.Controls;

namespace CyvaVan.Win7.Views.ModalDialogs
{
    /// <summary>
    /// Interaction logic for UpdatesAvailableView.xaml
    /// </summary>
    public partial class UpdatesAvailableView : UserControl
    {
        public UpdatesAvailableView()
        {
            InitializeComponent();
        }

        public UpdatesAvailableView(UpdatesAvailableViewModel context) : this()
        {
            DataContext = context;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Close is called without setting a result, so ShowDialog returns false to its caller.
            Window.GetWindow(this).Close();
        }
    }
}
