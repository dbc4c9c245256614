/*
 * Code-behind for a modal dialog marked ShowModalWindowCloseButton(false); its CloseWindow handler
 * closes the hosting window.
 */
using System.Windows;

namespace CyvaVan.Win7.Views.ModalDialogs
{
    [Attributes.ShowModalWindowCloseButton(false)]
    public partial class BarbudaUpdateView
    {
        public BarbudaUpdateView()
        {
            InitializeComponent();
        }

        private void CloseWindow(object sender, RoutedEventArgs e)
        {
            Window.GetWindow(this).Close();
        }
    }
}
