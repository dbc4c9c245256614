/*
 * Firmware update dialog content backed by a ForceFirmwareUpdateViewModel. Browse picks a file
 * using the view model's Filter and stores its path. Update takes the view model's updater, closes
 * the host window, then runs the updater.
 */
using CyvaVan.Core.ViewModels.ModalDialog;
using Microsoft.Win32;
using System;
using System.Windows;
using System.Windows.Controls;

namespace CyvaVan.Win7.Views.ModalDialogs
{
    /// <summary>
    /// Interaction logic for ForceFirmwareUpdateView.xaml
    /// </summary>
    public partial class ForceFirmwareUpdateView : UserControl
    {
        public ForceFirmwareUpdateViewModel VievModel
        {
            get
            {
                return DataContext as ForceFirmwareUpdateViewModel;
            }
        }

        public ForceFirmwareUpdateView()
        {
            InitializeComponent();
        }

        public ForceFirmwareUpdateView(ForceFirmwareUpdateViewModel context) : this()
        {
            this.DataContext = context;
        }

        private void BrowseFile(object sender, RoutedEventArgs e)
        {
            var dialog = new OpenFileDialog
            {
                Filter = VievModel.Filter
            };

             bool? result = dialog.ShowDialog();
             // ShowDialog returns true only when the user confirms a file; false or null leaves
             // FilePath as it was.
             if (result.HasValue && result.Value)
            {
                VievModel.FilePath = dialog.FileName;
            }
        }

        private void Update(object sender, RoutedEventArgs e)
        {
            Action updater = VievModel.GetUpdater();
            // With no updater, the window stays open.
            if (updater != null)
            {
                // The finally block runs the updater after the dialog is closed, and runs it even
                // if closing throws.
                try
                {
                    Window.GetWindow(this).Close();
                }
                finally
                {
                    updater();
                }
            }
        }
    }
}
