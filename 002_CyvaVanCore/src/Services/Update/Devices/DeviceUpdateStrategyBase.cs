using System;
using System.Threading;
using System.Threading.Tasks;
using CyvaVan.Core.ViewModels;

namespace CyvaVan.Core.Services.Update.Devices
{
    /// <summary>
    /// Updates one device's firmware, reporting each step and the flashing progress. A strategy
    /// overrides one of the two Update methods; each of them runs the other.
    /// </summary>
    public abstract class DeviceUpdateStrategyBase
    {
        protected DeviceUpdateStrategyBase(DeviceViewModelsPool devicesPool, Action<DeviceUpdateStatus> deviceUpdateStatusCallback, Action<int> progressCallback, CancellationToken cancellationToken)
        {
            this.DevicesPool = devicesPool;
            this.DeviceUpdateStatusCallback = deviceUpdateStatusCallback;
            this.ProgressCallback = progressCallback;
            this.CancellationToken = cancellationToken;
        }

        /// <summary>
        /// The view model of the device as it came back with its new firmware.
        /// </summary>
        public event EventHandler<DeviceViewModelBase> FirmwareUpdateCompleted;

        protected DeviceViewModelsPool DevicesPool { get; }

        protected Action<DeviceUpdateStatus> DeviceUpdateStatusCallback { get; }

        protected Action<int> ProgressCallback { get; }

        protected CancellationToken CancellationToken { get; }

        /// <summary>
        /// Updates from the firmware the server offers.
        /// </summary>
        public virtual Task Update()
        {
            return this.Update(null);
        }

        /// <summary>
        /// Updates from the file, or from the server's firmware when the path is null.
        /// </summary>
        public virtual Task Update(string path)
        {
            return this.Update();
        }

        public abstract void Skip();

        public abstract void Cancel();

        protected void OnFirmwareUpdateCompleted(DeviceViewModelBase newDevice)
        {
            this.FirmwareUpdateCompleted?.Invoke(this, newDevice);
        }
    }
}
