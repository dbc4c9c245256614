/*
 * Yes/No message box content. Each button sets the DialogResult of the window hosting this
 * control, so the code that called ShowDialog gets true for Yes and false for No.
 */
using System.Windows;
using System.Windows.Controls;
using CyvaVan.Core.ViewModels.ModalDialog;

namespace CyvaVan.Win7.Views.ModalDialogs
{
    /// <summary>
    /// Interaction logic for CancelMessageBoxView.xaml
    /// </summary>
    public partial class CancelMessageBoxView : UserControl
    {
        public CancelMessageBoxView()
        {
            InitializeComponent();
        }

        public CancelMessageBoxView(CancelMessageBoxViewModel context) : this()
        {
            DataContext = context;
        }

        private void ButtonYes_Click(object sender, RoutedEventArgs e)
        {
            Window owner = Window.GetWindow(this);
            // Setting DialogResult on a window opened with ShowDialog also closes it, so no Close
            // call is needed.
            owner.DialogResult = true;
        }

        private void ButtonNo_Click(object sender, RoutedEventArgs e)
        {
            Window owner = Window.GetWindow(this);
            owner.DialogResult = false;
        }
    }
}
