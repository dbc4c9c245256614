/*
 * Drives a Pro protocol device while it is in its bootloader. The constructor subscribes to the
 * data service's stream and passes only this device's packets to ProcessData. UpdateFirmware sends
 * a firmware file path with the start-update token. The device then sends progress packets back,
 * and ProcessData turns them into the FirmwareProcess, FirmwareLoaded and FirmwareUpdateError
 * events. Version packets fill the bootloader and firmware version properties.
 */
using System;
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.DevicesDefinitions.ProDevices.Enums;
using CyvaVan.Common.Shared.DataSerialization;
using CyvaVan.Common.Shared.DataSerialization.ProDevices;
using CyvaVan.Common.Shared.DevicesData;
using CyvaVan.Core.Services;

namespace CyvaVan.Core.ViewModels.BarbudaAntigua
{
    /// <summary>
    /// A Pro protocol device in its bootloader. The service flashes the file it is sent and
    /// reports the progress in percent; 100 means the firmware is loaded.
    /// </summary>
    public abstract class BootloaderDeviceViewModelBase : DeviceViewModelBase, IBootloaderFirmwareLoad, IFirmwareUpdateable, IContainsBootloaderVersion
    {
        private string bootloaderVersion;
        private string firmwareVersion;
        /// <summary>
        /// Starts as an empty string, not null, so the available version reads as blank until a
        /// caller sets it.
        /// </summary>
        private string firmwareVersionAvailable = string.Empty;

        protected BootloaderDeviceViewModelBase(DeviceInstance instance, IAppCommonServices appCommonServices)
            : base(instance, appCommonServices)
        {
            this.Title = "Bootloader.Title";
            // This stream also carries other devices' packets, and the filter keeps those from
            // changing this device's state.
            appCommonServices.DataService.Data.Subscribe(data =>
            {
                if (this.IsThisDeviceData(data))
                {
                    this.ProcessData(data);
                }
            });
        }

        public event EventHandler FirmwareLoaded;

        public event EventHandler FirmwareUpdateError;

        public event EventHandler<int> FirmwareProcess;

        public string BootloaderVersion
        {
            get { return this.bootloaderVersion; }
            private set { this.Set(ref this.bootloaderVersion, value); }
        }

        public string FirmwareVersion
        {
            get { return this.firmwareVersion; }
            private set { this.Set(ref this.firmwareVersion, value); }
        }

        public string FirmwareVersionAvailable
        {
            get { return this.firmwareVersionAvailable; }
            set { this.Set(ref this.firmwareVersionAvailable, value); }
        }

        public bool CanUpgradeFirmwareWithUsb => true;

        public void UpdateFirmware(string path)
        {
            // Only the path travels, turned into bytes. Reading and flashing the file is left to
            // whatever handles the control data.
            this.CommonServices.DataService.SendControlData(new DeviceCommunicationData(this.InstanceKey, ProDevicePathTokenParser.Instance.CreateToken(ProDeviceControllerType.StartFirmwareUpdate), ByteDataSerializer.ConvertToBytes(path)));
        }

        public override void ProcessData(DeviceCommunicationData data)
        {
            // The token is first read as a progress type. Anything that is not percent or error is
            // read again as a sensor type in the default branch.
            switch (ProDevicePathTokenParser.Instance.GetEnumValue<ProDeviceFirmwareUpdateProgressType>(data.DevicePathToken))
            {
                case ProDeviceFirmwareUpdateProgressType.Percents:
                    // Example: a payload that decodes to 42 raises only FirmwareProcess with 42. A
                    // payload that decodes to 100 raises FirmwareProcess with 100 and then
                    // FirmwareLoaded, so listeners see the full bar before completion.
                    int percents = data.Data.ConvertIntFromBytes();
                    this.FirmwareProcess?.Invoke(this, percents);
                    if (percents == 100)
                    {
                        this.FirmwareLoaded?.Invoke(this, EventArgs.Empty);
                    }

                    break;
                case ProDeviceFirmwareUpdateProgressType.Error:
                    // The error packet's payload is not read; listeners learn only that the update
                    // failed.
                    this.FirmwareUpdateError?.Invoke(this, EventArgs.Empty);
                    break;
                default:
                    // Only firmware and bootloader version packets change state here; any other
                    // sensor type is dropped.
                    switch (ProDevicePathTokenParser.Instance.GetEnumValue<ProDeviceSensorType>(data.DevicePathToken))
                    {
                        case ProDeviceSensorType.FirmwareVersion:
                            this.FirmwareVersion = data.Data.ConvertStringFromBytes();
                            break;
                        case ProDeviceSensorType.BootloaderVersion:
                            this.BootloaderVersion = data.Data.ConvertStringFromBytes();
                            break;
                    }

                    break;
            }
        }
    }
}
