/*
 * Lists each pooled device's firmware as rows and lets the user update the rows that have newer
 * firmware. The constructor builds the rows, sorts them, and starts a firmware check for each
 * updateable row. The Update command passes the rows flagged with an update to a
 * DevicesUpdateProcessViewModel dialog, which does the flashing.
 */
using System.Collections.Generic;
using System.Linq;
using CyvaVan.Core.Services;
using CyvaVan.Core.Services.Update.Devices;
using CyvaVan.Core.ViewModels.Dram;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;

namespace CyvaVan.Core.ViewModels.ModalDialog
{
    /// <summary>
    /// The devices' firmware versions, with the newer ones the server offers; updates the devices
    /// that have one.
    /// </summary>
    public class CheckDevicesUpdatesViewModel : ViewModelBase
    {
        private readonly IAppCommonServices services;

        public CheckDevicesUpdatesViewModel(IAppCommonServices services)
        {
            this.services = services;
            // Rows are ordered by the items' own default comparison, so BaseDevicesItemViewModel
            // must be comparable for the sort to succeed.
            this.Items = services.DevicesPool.Devices.SelectMany(this.CreateItems).OrderBy(i => i).ToList();
            foreach (BaseDevicesItemViewModel item in this.Items.Where(i => i.IsFirmwareUpdateable))
            {
                // Each check is started and not awaited, so the constructor returns without
                // waiting for any result.
                FirmwareUpdateDownloader.CheckForFirmwareUpdate(item).ConfigureAwait(false);
            }

            this.UpdateCommand = new RelayCommand(this.Update);
        }

        public List<BaseDevicesItemViewModel> Items { get; }

        public RelayCommand UpdateCommand { get; }

        private IEnumerable<BaseDevicesItemViewModel> CreateItems(DeviceViewModelBase device)
        {
            // A DramRgbProLedViewModel device gives one row per sensor; every other device gives a
            // single row.
            if (device is DramRgbProLedViewModel dram)
            {
                return dram.Sensors.Cast<Sensors.ISensorViewModel>().Select(s => new DramLedSensorDevicesItemViewModel(device, s));
            }

            return new[] { new DeviceDevicesItemViewModel(device) };
        }

        private void Update()
        {
            // Rows without a pending update are left out, and the list is copied so the dialog
            // gets a fixed set.
            List<BaseDevicesItemViewModel> items = this.Items.Where(i => i.HasFirmwareUpdate).ToList();
            this.services.DialogService.ShowDialog(DevicesUpdateProcessViewModel.DialogKey, new DevicesUpdateProcessViewModel(this.services, this.services.DevicesPool, items, null));
        }
    }
}
