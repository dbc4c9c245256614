/*
 * View model for a firmware update dialog in which the user chooses between the server and a local
 * file. Create builds the model and starts a firmware update check for the device without awaiting
 * it. GetUpdater then returns the action to run, which executes the device item's FirmwareUpdate
 * command with null for the server or the chosen path for a file. If no usable file is chosen, it
 * shows a file-not-found message and returns null.
 */
using System;
using System.IO;
using System.Windows.Shell;
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.Shared.DevicesData;
using CyvaVan.Core.Services;
using CyvaVan.Core.Services.Update.Devices;
using CyvaVan.Core.ViewModels.Sensors;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Microsoft.Win32;

namespace CyvaVan.Core.ViewModels.ModalDialog
{
    public class ForceFirmwareUpdateViewModel : ViewModelBase
    {
        private readonly BaseDevicesItemViewModel devicesItem;
        /// <summary>
        /// Private constructor, so instances come only from Create. The server option starts
        /// unchecked and the file filter comes from the device item.
        /// </summary>
        private ForceFirmwareUpdateViewModel(IAppCommonServices services, BaseDevicesItemViewModel devicesItem)
        {
            appCommonServices = services;
            this.devicesItem = devicesItem;
            Title = services.StringProvider.GetString("ForceFirmwareUpdate.Title");
            IsServerChecked = false;
            Filter = devicesItem.GetFilter();

        }

        public static ForceFirmwareUpdateViewModel Create(IAppCommonServices services, BaseDevicesItemViewModel devicesItem)
        {
            var viewModel = new ForceFirmwareUpdateViewModel(services, devicesItem);
            // Not awaited, so Create returns at once while the update check runs.
            FirmwareUpdateDownloader.CheckForFirmwareUpdate(devicesItem).ConfigureAwait(false);

            return viewModel;
        }

        public string Filter { get; private set; }

        public string Title { get; set; }

        public BaseDevicesItemViewModel DevicesItem
        {
            get { return devicesItem; }
        }

        public string FilePath
        {
            get { return filePath; }
            set { Set(ref filePath, value); }
        }

        public bool IsServerChecked
        {
            get { return isServerChecked; }
            set { Set(ref isServerChecked, value); }
        }

        /// <summary>
        /// With the server unchecked and no existing file (including the initial empty path), it
        /// re-raises the FilePath change, shows the message and returns null, leaving the caller
        /// nothing to run.
        /// </summary>
        public Action GetUpdater()
        {
            if (isServerChecked)
            {
                return UpdateFromServer;
            }
            else
            {
                if (File.Exists(filePath))
                {
                    return UpdateFromFile;
                }
                else
                {
                    RaisePropertyChanged(() => FilePath); 
                    ShowNoUpdateAvailable();
                    return null;
                }
            }
        }

        private void ShowNoUpdateAvailable()
        {
            var messageBoxViewModel = new InfoMessageBoxViewModel(
              appCommonServices.StringProvider.GetString("FileNotFoundMsg"),
              appCommonServices.StringProvider.GetString("FileNotFound"));

            appCommonServices.DialogService.ShowDialog(InfoMessageBoxViewModel.DialogKey, messageBoxViewModel);
        }

        private void UpdateFromServer()
        {
            devicesItem.FirmwareUpdate.Execute(null);
        }

        private void UpdateFromFile()
        {
            devicesItem.FirmwareUpdate.Execute(filePath);
        }

        private bool isServerChecked;
        /// <summary>
        /// Starts empty, so File.Exists is false until a path is chosen.
        /// </summary>
        private string filePath = string.Empty;
        private readonly IAppCommonServices appCommonServices;

    }
}
