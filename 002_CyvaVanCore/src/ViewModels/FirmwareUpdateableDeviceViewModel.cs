using CyvaVan.Core.Services.Update.Devices;
using GalaSoft.MvvmLight;

namespace CyvaVan.Core.ViewModels
{
    /// <summary>
    /// One device of a firmware update, with its step and its flashing progress.
    /// </summary>
    public class FirmwareUpdateableDeviceViewModel : ObservableObject
    {
        private IFirmwareUpdateable device;
        private DeviceUpdateStatus updateStatus;
        private int progress;

        public FirmwareUpdateableDeviceViewModel(IFirmwareUpdateable device)
        {
            this.device = device;
        }

        /// <summary>
        /// The device as it came back after the update.
        /// </summary>
        public IFirmwareUpdateable Device
        {
            get { return this.device; }
            set { this.Set(ref this.device, value); }
        }

        public DeviceUpdateStatus UpdateStatus
        {
            get { return this.updateStatus; }
            set { this.Set(ref this.updateStatus, value); }
        }

        public int Progress
        {
            get { return this.progress; }
            set { this.Set(ref this.progress, value); }
        }
    }
}
