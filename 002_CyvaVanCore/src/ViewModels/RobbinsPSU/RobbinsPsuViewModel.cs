/*
 * The sensors live in a DeviceSensorCollection keyed by the sensor type parsed from each reading's
 * path token. The nested Component tells that collection how to read the key, build a sensor and
 * read its value. Only fan-speed and current readings make sensors, and the current sensor is also
 * registered in the shared sensor pool. Every value is read as a double from the start of the data
 * bytes.
 */
using System;
using System.Collections.Generic;
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.DevicesDefinitions.Robbins;
using CyvaVan.Common.Shared.DataSerialization.Robbins;
using CyvaVan.Common.Shared.DevicesData;
using CyvaVan.Core.Services;
using CyvaVan.Core.ViewModels.Sensors;
using CyvaVan.Core.ViewModels.Sensors.Factories;
using CyvaVan.Core.ViewModels.Sensors.Fans;

namespace CyvaVan.Core.ViewModels.RobbinsPSU
{
    /// <summary>
    /// A power supply that reports its fan speed and its output current.
    /// </summary>
    public class RobbinsPsuViewModel : DeviceWithCollectionViewModelBase
    {
        public RobbinsPsuViewModel(DeviceInstance instance, IAppCommonServices appCommonServices)
            : base(instance, appCommonServices)
        {
            this.Title = "RobbinsPsu.Title";
            this.SensorsCollection = new DeviceSensorCollection<RobbinsPsuSensorType>(this, new Component());
        }

        private class Component : ISensorCollectionComponent<RobbinsPsuSensorType>
        {
            /// <summary>
            /// Nothing is pre-cached, so each sensor is made from its first reading.
            /// </summary>
            public void CacheExistingSensors(Dictionary<RobbinsPsuSensorType, ISensorViewModel> existingSensors)
            {
            }

            public RobbinsPsuSensorType CommunicationGetId(DeviceCommunicationData data)
            {
                return RobbinsPsuPathTokenParser.Instance.GetEnumValue<RobbinsPsuSensorType>(data.DevicePathToken);
            }

            public ISensorViewModel CreateSensor(DeviceCommunicationData data, DeviceWithCollectionViewModelBase device)
            {
                switch (this.CommunicationGetId(data))
                {
                    case RobbinsPsuSensorType.FanRpm:
                        return new FanSpeedSensorViewModel(device, "Fan", device.CommonServices, true);
                    case RobbinsPsuSensorType.Current:
                        var current = new CurrentSensorViewModel(device, "Current", device.CommonServices);
                        // Only the current sensor is registered in the pool here; the fan sensor
                        // is not.
                        SensorViewModelPool.Instance.RegisterSensor(current);
                        return current;
                    default:
                        return null;
                }
            }

            public RobbinsPsuSensorType GetIdFunc(ISensorViewModel sensor)
            {
                // The key is recovered from the sensor's type, and anything not a current sensor
                // counts as the fan. This matches CommunicationGetId as long as only these two
                // kinds are created.
                return sensor is CurrentSensorViewModel ? RobbinsPsuSensorType.Current : RobbinsPsuSensorType.FanRpm;
            }

            public double GetValue(DeviceCommunicationData data, ISensorViewModel sensor)
            {
                // The first eight bytes are read as a double in the machine's byte order;
                // BitConverter throws if the data has fewer than eight bytes.
                return BitConverter.ToDouble(data.Data, 0);
            }
        }
    }
}
