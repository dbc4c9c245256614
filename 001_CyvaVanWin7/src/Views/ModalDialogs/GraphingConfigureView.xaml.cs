/*
 * Graphing configuration dialog content. The folder browser edits the view model's FilePath, OK
 * saves the config and then closes the host window, and bring-into-view requests are swallowed.
 */
using CyvaVan.Core;
using CyvaVan.Core.ViewModels.ModalDialog;
using System.Windows;
using System.Windows.Controls;
using FolderBrowserDialog = System.Windows.Forms.FolderBrowserDialog;
using DialogResult = System.Windows.Forms.DialogResult;

namespace CyvaVan.Win7.Views.ModalDialogs
{
    /// <summary>
    /// Interaction logic for GraphingConfigureView.xaml
    /// </summary>
    public partial class GraphingConfigureView : UserControl
    { 
        public GraphingConfigureViewModel ViewModel
        {
            get
            {
                return DataContext as GraphingConfigureViewModel;
            }
        }

        public GraphingConfigureView()
        {
            InitializeComponent();
           
            ListBox.UnselectAll();
        }

        public void OpenSelectFileDialog(object sender, RoutedEventArgs args)
        {
            FolderBrowserDialog dialog = new FolderBrowserDialog();
            // The browser opens at the current FilePath; on Cancel the path is left unchanged.
            dialog.SelectedPath = ViewModel.FilePath;

            DialogResult result = dialog.ShowDialog();

            if (result == DialogResult.OK)
            {
                ViewModel.FilePath = dialog.SelectedPath;
            }
        }

        void Ok_OnClick(object sender, RoutedEventArgs e)
        {
            // The config is saved before the window closes; a null owner only skips the close.
            ViewModel.SaveConfig();

            Window owner = Window.GetWindow(this);
            owner?.Close();
        }

        private void RequestBringIntoViewHandler(object sender, RequestBringIntoViewEventArgs e)
        {
            // Marking the request as handled stops an enclosing ScrollViewer from scrolling to the
            // element that raised it.
            e.Handled = true;
        }
    }
}
