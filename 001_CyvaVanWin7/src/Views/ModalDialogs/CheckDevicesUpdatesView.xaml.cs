/*
 * Code-behind for a modal dialog whose DataContext is a CheckDevicesUpdatesViewModel; its
 * CloseWindow handler closes the window that hosts the view.
 */
using System.Windows;
using CyvaVan.Core.ViewModels.ModalDialog;

namespace CyvaVan.Win7.Views.ModalDialogs
{
    /// <summary>
    /// Interaction logic for CheckDevicesUpdatesView.xaml
    /// </summary>
    public partial class CheckDevicesUpdatesView
    {
        public CheckDevicesUpdatesView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The view model is assigned after InitializeComponent, so it replaces any DataContext set
        /// in XAML.
        /// </summary>
        public CheckDevicesUpdatesView(CheckDevicesUpdatesViewModel context) : this()
        {
            DataContext = context;
        }

        private void CloseWindow(object sender, RoutedEventArgs e)
        {
            Window.GetWindow(this).Close();
        }
    }
}
