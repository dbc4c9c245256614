/*
 * Drives a Pro liquid cooler, sorting each incoming reading by its path token. Name, firmware
 * version and bootloader replies are handled here, and all other readings go to the base class.
 * Outgoing control data is built from a sensor's current settings and sent through the data
 * service. A firmware update is a two-step exchange: StartFirmwareUpdate sends an empty command,
 * and the cooler's reply comes back through ProcessData as the BootloaderMode event.
 */
using System;
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.DevicesDefinitions.ValvoNia;
using CyvaVan.Common.Shared.DataSerialization;
using CyvaVan.Common.Shared.DataSerialization.ValvoNia;
using CyvaVan.Common.Shared.DevicesData;
using CyvaVan.Core.Services;
using CyvaVan.Core.ViewModels.Sensors;
using CyvaVan.Core.ViewModels.Sensors.Factories;
using CyvaVan.Core.ViewModels.Sensors.Fans;

namespace CyvaVan.Core.ViewModels
{
    /// <summary>
    /// A Pro liquid cooler with up to three fans, a pump and a lit pump head. Its firmware is
    /// flashed by the client once the cooler reports that it entered its bootloader.
    /// </summary>
    public class ValvoNiaProViewModel : ValvoNiaViewModelBase, IFirmwareUpdateable
    {
        private string firmwareVersionAvailable = string.Empty;

        public ValvoNiaProViewModel(DeviceInstance instance, IAppCommonServices appCommonServices, SensorViewModelFactory factory)
            : base(instance, appCommonServices)
        {
            // A collection component built from the shared sensor factory makes and matches the
            // sensors, keyed by the Pro sensor ids.
            this.SensorsCollection = new DeviceSensorCollection<AsetekProSensorID>(this, new AsetekProSensorCollectionComponent(factory));
        }

        /// <summary>
        /// Whether the cooler entered its bootloader after StartFirmwareUpdate.
        /// </summary>
        public event EventHandler<bool> BootloaderMode;

        public string FirmwareVersionAvailable
        {
            get { return this.firmwareVersionAvailable; }
            set { this.Set(ref this.firmwareVersionAvailable, value); }
        }

        public bool CanUpgradeFirmwareWithUsb => true;

        public override void ProcessData(DeviceCommunicationData data)
        {
            switch (ValvoNiaProPathTokenParser.Instance.GetEnumValue<ValvoNiaProSensorType>(data.DevicePathToken))
            {
                case ValvoNiaProSensorType.DeviceName:
                    this.DeviceName = data.Data.ConvertStringFromBytes();
                    break;
                case ValvoNiaProSensorType.FirmwareVersion:
                    // Each byte becomes one number, so the bytes 1, 4, 2 give "1.4.2".
                    this.FirmwareVersion = string.Join(".", data.Data);
                    break;
                case ValvoNiaProSensorType.StartFirmwareUpdate:
                    // Only the first byte is read, with nonzero meaning true, so the payload needs
                    // at least one byte.
                    this.BootloaderMode?.Invoke(this, BitConverter.ToBoolean(data.Data, 0));
                    break;
                default:
                    base.ProcessData(data);
                    break;
            }
        }

        public void StartFirmwareUpdate()
        {
            this.commonServices.DataService.SendControlData(new DeviceCommunicationData(this.InstanceKey, ValvoNiaProPathTokenParser.Instance.CreateToken(ValvoNiaProCommandType.StartFirmwareUpdate), new byte[0]));
        }

        public void UpdateFanState(AsetekProFanSensorViewModel fan)
        {
            // The index in the fan's sensor id picks which fan the message targets, while the pump
            // message carries no index.
            this.commonServices.DataService.SendControlData(AsetekProCommunicationDataHelper.CreateFanCommunicationDataFromSettings(fan.CurrentFanSettings, fan.SensorId.Index));
        }

        public void UpdatePumpState(AsetekProPumpSensorViewModel pump)
        {
            this.commonServices.DataService.SendControlData(AsetekProCommunicationDataHelper.CreatePumpCommunicationDataFromSettings(pump.CurrentFanSettings));
        }

        public void UpdateLedState(AsetekProLedColorSensorViewModel led)
        {
            // LED settings may need several messages, which are sent in the order the helper
            // yields them.
            foreach (DeviceCommunicationData data in AsetekProCommunicationDataHelper.CreateLedCommunicationDataFromSettings(led.CurrentSettings))
            {
                this.commonServices.DataService.SendControlData(data);
            }
        }
    }
}
