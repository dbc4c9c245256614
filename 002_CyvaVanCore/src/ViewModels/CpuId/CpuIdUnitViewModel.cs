/*
 * Represents one monitored piece of hardware and serves as its own sensor collection component.
 * The collection it builds asks this object for each reading's id, for a new sensor when that id
 * is unseen, and for the value. The id is the name decoded from after the float value, and the
 * value is the float at the start of the payload. A device-name packet instead sets the kind and
 * the name, and the title once.
 */
using System;
using System.Collections.Generic;
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.DevicesDefinitions.CpuId;
using CyvaVan.Common.Shared.DataSerialization;
using CyvaVan.Common.Shared.DataSerialization.CpuId;
using CyvaVan.Common.Shared.DevicesData;
using CyvaVan.Core.Services;
using CyvaVan.Core.ViewModels.CpuId.Tiles;
using CyvaVan.Core.ViewModels.Sensors;
using CyvaVan.Core.ViewModels.Sensors.Factories;
using CyvaVan.Core.ViewModels.Sensors.Fans;

namespace CyvaVan.Core.ViewModels.CpuId
{
    /// <summary>
    /// One piece of the computer the hardware monitor reads (processor, mainboard, drive, ...).
    /// Each reading carries its sensor's name after the value.
    /// </summary>
    public class CpuIdUnitViewModel : DeviceWithCollectionViewModelBase, ISensorCollectionComponent<string>, ICpuIdTileViewModel
    {
        public const string Pid = "cpuid";

        private CpuIdDeviceType deviceType;

        public CpuIdUnitViewModel(string serial, IAppCommonServices appCommonServices, SensorViewModelFactory sensorFactory)
            : base(new DeviceInstance(Pid, "1b1c", serial), appCommonServices)
        {
            // Passing this object as the component makes the collection call back into the methods
            // below for every reading.
            this.SensorsCollection = new DeviceSensorCollection<string>(this, this);
        }

        public CpuIdDeviceType DeviceType
        {
            get { return this.deviceType; }
            private set { this.Set(ref this.deviceType, value); }
        }

        public override void ProcessData(DeviceCommunicationData data)
        {
            if (CpuIdDevicePathTokenParser.Instance.GetEnumValue<CpuIdDeviceSensorType>(data.DevicePathToken) == CpuIdDeviceSensorType.DeviceName)
            {
                this.DeviceType = CpuIdDevicePathTokenParser.Instance.GetEnumValue<CpuIdDeviceType>(data.DevicePathToken);
                this.DeviceName = data.Data.ConvertStringFromBytes();
                // Only the first name packet sets the title. Later ones update DeviceType and
                // DeviceName but keep the title.
                if (this.Title == null)
                {
                    this.Title = "CpuId." + this.DeviceType;
                }
            }
            else
            {
                base.ProcessData(data);
            }
        }

        public void CacheExistingSensors(Dictionary<string, ISensorViewModel> existingSensors)
        {
        }

        public string CommunicationGetId(DeviceCommunicationData data)
        {
            // Payload layout: a float value first, then the sensor's name, and the name serves as
            // the sensor's key.
            return data.Data.ConvertNameFromBytes<float>();
        }

        public ISensorViewModel CreateSensor(DeviceCommunicationData data, DeviceWithCollectionViewModelBase device)
        {
            string name = this.CommunicationGetId(data);
            FloatValueSensorViewModelBase sensor;
            // Temperature, fan PWM, load and power sensors fall through to be registered in the
            // shared pool. Fan speed and voltage sensors return at once without registration, and
            // unknown types give null.
            switch (CpuIdDevicePathTokenParser.Instance.GetEnumValue<CpuIdDeviceSensorType>(data.DevicePathToken))
            {
                case CpuIdDeviceSensorType.Temperature:
                    sensor = new TemperatureSensorViewModel(this, name, this.CommonServices);
                    break;
                case CpuIdDeviceSensorType.Fan:
                    return new FanSpeedSensorViewModel(this, name, this.CommonServices, true);
                case CpuIdDeviceSensorType.FanPwm:
                    sensor = new FanPwmSensorViewModel(this, name, this.CommonServices);
                    break;
                case CpuIdDeviceSensorType.Voltage:
                    return new VoltageSensorViewModel(this, this.CommonServices, name, true);
                case CpuIdDeviceSensorType.Load:
                    sensor = new LoadSensorViewModel(this, name, this.CommonServices);
                    break;
                case CpuIdDeviceSensorType.Power:
                    sensor = new PowerSensorViewModel(this, name, this.CommonServices);
                    break;
                default:
                    return null;
            }

            SensorViewModelPool.Instance.RegisterSensor(sensor);
            return sensor;
        }

        public string GetIdFunc(ISensorViewModel sensor)
        {
            return sensor.InstanceKey.OriginalName;
        }

        public double GetValue(DeviceCommunicationData data, ISensorViewModel sensor)
        {
            // The float is read from the first four bytes in the machine's byte order and widened
            // to double. For example, a payload that starts with the bytes of 45.5 gives 45.5.
            return BitConverter.ToSingle(data.Data, 0);
        }
    }
}
