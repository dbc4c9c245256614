/*
 * Represents one memory module, matched by its full instance key through the base filter. Name
 * readings set DeviceName. Temperature readings go to the sensor collection, keyed by the name
 * decoded from the reading's bytes, and each new name makes a TemperatureSensorViewModel that is
 * also registered in SensorViewModelPool. Readings of any other type are dropped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.DevicesDefinitions.Dram;
using CyvaVan.Common.Shared.DataSerialization;
using CyvaVan.Common.Shared.DataSerialization.Dram;
using CyvaVan.Common.Shared.DevicesData;
using CyvaVan.Core.Services;
using CyvaVan.Core.ViewModels.Sensors;
using CyvaVan.Core.ViewModels.Sensors.Factories;

namespace CyvaVan.Core.ViewModels.Dram
{
    /// <summary>
    /// A memory module with temperature sensors; each reading carries its sensor's name after the
    /// value.
    /// </summary>
    public class DramViewModel : DeviceWithCollectionViewModelBase, ISensorCollectionComponent<string>
    {
        public DramViewModel(DeviceInstance instance, IAppCommonServices appCommonServices)
            : base(instance, appCommonServices)
        {
            this.Title = "Dram.Title";
            this.SensorsCollection = new DeviceSensorCollection<string>(this, this);
        }

        /// <summary>
        /// Cast&lt;object&gt; is needed because Sensors is a non-generic IEnumerable. This is true
        /// once any temperature sensor exists.
        /// </summary>
        public bool SensorsExists => this.Sensors.Cast<object>().Any();

        public override void ProcessData(DeviceCommunicationData data)
        {
            switch (DramPathTokenParser.Instance.GetEnumValue<DramSensorType>(data.DevicePathToken))
            {
                case DramSensorType.Name:
                    this.DeviceName = data.Data.ConvertStringFromBytes();
                    break;
                case DramSensorType.Temperature:
                    base.ProcessData(data);
                    // Raised after every temperature reading, because that reading may have added
                    // the first sensor.
                    this.RaisePropertyChanged(nameof(this.SensorsExists));
                    break;
            }
        }

        public void CacheExistingSensors(Dictionary<string, ISensorViewModel> existingSensors)
        {
        }

        public string CommunicationGetId(DeviceCommunicationData data)
        {
            // The key is the name decoded from the bytes, so readings that carry the same name
            // update one sensor.
            return data.Data.ConvertNameFromBytes<float>();
        }

        public ISensorViewModel CreateSensor(DeviceCommunicationData data, DeviceWithCollectionViewModelBase device)
        {
            var temperature = new TemperatureSensorViewModel(this, this.CommunicationGetId(data), this.CommonServices);
            // Unlike the LED sensors, temperature sensors are registered with SensorViewModelPool.
            SensorViewModelPool.Instance.RegisterSensor(temperature);
            return temperature;
        }

        public string GetIdFunc(ISensorViewModel sensor)
        {
            return sensor.InstanceKey.OriginalName;
        }

        public double GetValue(DeviceCommunicationData data, ISensorViewModel sensor)
        {
            // The value is the first four bytes read as a float in the machine's byte order.
            // BitConverter throws if Data is null or shorter than four bytes.
            return BitConverter.ToSingle(data.Data, 0);
        }
    }
}
