/*
 * Code-behind for a modal dialog driven by a CheckUpdateViewModel; CloseWindow closes the window
 * that hosts this view.
 */
using System.Windows;
using CyvaVan.Core.ViewModels.ModalDialog;

namespace CyvaVan.Win7.Views.ModalDialogs
{
    /// <summary>
    /// Interaction logic for CheckForUpdatesView.xaml
    /// </summary>
    public partial class CheckForUpdatesView
    {
        public CheckForUpdatesView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Assigned after InitializeComponent, so the given view model overrides any DataContext
        /// from XAML.
        /// </summary>
        public CheckForUpdatesView(CheckUpdateViewModel context) : this()
        {
            DataContext = context;
        }

        private void CloseWindow(object sender, RoutedEventArgs e)
        {
            Window.GetWindow(this).Close();
        }
    }
}
