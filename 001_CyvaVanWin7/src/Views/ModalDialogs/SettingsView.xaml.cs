/*
 * Settings dialog content backed by a SettingsViewModel. Construction resets the view model's
 * dialog properties, the folder browser edits DialogLoggingFolder, and OK saves before closing the
 * host window.
 */
using CyvaVan.Core.ViewModels.ModalDialog;
using System.Windows;
using System.Windows.Controls;
using FolderBrowserDialog = System.Windows.Forms.FolderBrowserDialog;
using DialogResult = System.Windows.Forms.DialogResult;

namespace CyvaVan.Win7.Views.ModalDialogs
{
    /// <summary>
    /// Interaction logic for SettingsView.xaml
    /// </summary>
    public partial class SettingsView : UserControl
    {
        public SettingsViewModel ViewModel
        {
            get
            {
                return DataContext as SettingsViewModel;
            }
        }

        public SettingsView()
        {
            InitializeComponent();
            // This runs inside the constructor, so the XAML must already supply a
            // SettingsViewModel as DataContext by this point.
            ViewModel.ResetDialogProperties();
        }

        void Ok_OnClick(object sender, RoutedEventArgs e)
        {
            ViewModel.Save();

            Window owner = Window.GetWindow(this);
            owner?.Close();
        }

        private void OpenSelectFolderDialog(object sender, RoutedEventArgs e)
        {
            var dialog = new FolderBrowserDialog();

            // The browser starts at the pending folder; Cancel leaves it unchanged.
            dialog.SelectedPath = ViewModel.DialogLoggingFolder;

            DialogResult result = dialog.ShowDialog();

            if (result == DialogResult.OK)
            {
                ViewModel.DialogLoggingFolder = dialog.SelectedPath;
            }
        }
    }
}
