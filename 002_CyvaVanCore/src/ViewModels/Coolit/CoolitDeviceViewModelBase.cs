/*
 * Base for Coolit devices. The constructor reads the model from the product id and builds the
 * sensor collection for that model. ProcessData keeps the device name and firmware version and
 * passes other packets on to the collection base. UpdateFanState and UpdateLedState take a fan or
 * LED sensor view model, build a packet for its port from its current settings and send it.
 */
using System;
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.DevicesDefinitions.Coolit;
using CyvaVan.Common.Shared.DataSerialization;
using CyvaVan.Common.Shared.DataSerialization.Coolit;
using CyvaVan.Common.Shared.DevicesData;
using CyvaVan.Core.Services;
using CyvaVan.Core.ViewModels.Sensors;
using CyvaVan.Core.ViewModels.Sensors.Factories;
using CyvaVan.Module.HidDevices.Coolit;

namespace CyvaVan.Core.ViewModels.Coolit
{
    /// <summary>
    /// A Coolit device; its model, read from the product id, decides which sensors it has.
    /// </summary>
    public abstract class CoolitDeviceViewModelBase : DeviceWithCollectionViewModelBase, IContainsFirmwareVersion
    {
        private string firmwareVersion;

        protected CoolitDeviceViewModelBase(DeviceInstance instance, IAppCommonServices appCommonServices, SensorViewModelFactory factory)
            : base(instance, appCommonServices)
        {
            // Model must be set first, because the collection on the next line is built from it.
            this.Model = CoolitUtils.GetModelFromPid(instance.DeviceTypeInfo.Pid);
            this.SensorsCollection = new DeviceSensorCollection<CoolitSensorID>(this, new CoolitSensorCollectionComponent(factory, this.Model));
        }

        public CoolitModel Model { get; }

        public string FirmwareVersion
        {
            get { return this.firmwareVersion; }
            private set { this.Set(ref this.firmwareVersion, value); }
        }

        public override void ProcessData(DeviceCommunicationData data)
        {
            switch (CoolitPathTokenParser.Instance.GetEnumValue<CoolitSensorType>(data.DevicePathToken))
            {
                case CoolitSensorType.DeviceName:
                    // Goes into DeviceName; the Title set by the derived classes is left as it is.
                    this.DeviceName = data.Data.ConvertStringFromBytes();
                    break;
                case CoolitSensorType.FirmwareVersion:
                    this.FirmwareVersion = data.Data.ConvertStringFromBytes();
                    break;
                default:
                    base.ProcessData(data);
                    break;
            }
        }

        internal void UpdateFanState(CoolitFanSensorViewModel fan)
        {
            // The sensor's port index chooses which of the device's ports the settings apply to.
            this.commonServices.DataService.SendControlData(CoolitCommunicationDataHelper.CreateFanCommunicationDataFromSettings(fan.SensorId.PortIndex, fan.CurrentFanSettings));
        }

        internal void UpdateLedState(CoolitLedColorSensorViewModel led)
        {
            this.commonServices.DataService.SendControlData(CoolitCommunicationDataHelper.CreateLedCommunicationDataFromSettings(led.SensorId.PortIndex, led.CurrentSettings));
        }
    }
}
