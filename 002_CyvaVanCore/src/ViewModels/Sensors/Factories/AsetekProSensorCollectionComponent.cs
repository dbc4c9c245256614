/*
 * Connects ValvoNia Pro device communication to the generic sensor collection by turning each data
 * record into an AsetekProSensorID, a sensor view model and a numeric reading. The sensor type,
 * and for fan speed the fan number, come from parsing the record's device path token. CreateSensor
 * also ties fan, pump and LED sensors to the owning device, so device state is refreshed whenever
 * the sensor changes.
 */
using System;
using System.Collections.Generic;
using CyvaVan.Common.DevicesDefinitions.ValvoNia;
using CyvaVan.Common.Shared.DataSerialization.ValvoNia;
using CyvaVan.Common.Shared.DevicesData;
using CyvaVan.Core.ViewModels.Sensors.Fans;

namespace CyvaVan.Core.ViewModels.Sensors.Factories
{
    public class AsetekProSensorCollectionComponent : ISensorCollectionComponent<AsetekProSensorID>
    {
        private readonly SensorViewModelFactory factory;

        private Dictionary<AsetekProSensorID, ISensorViewModel> sensors;

        public AsetekProSensorCollectionComponent(SensorViewModelFactory sensorFactory)
        {
            factory = sensorFactory;
        }

        public void CacheExistingSensors(Dictionary<AsetekProSensorID, ISensorViewModel> existingSensors)
        {
            sensors = existingSensors;
        }

        /// <summary>
        /// Only fan speed records carry a fan number; every other type gets index 0, so two records
        /// of the same non-fan type map to the same ID.
        /// </summary>
        public AsetekProSensorID CommunicationGetId(DeviceCommunicationData data)
        {
            ValvoNiaProSensorType sensorType = ValvoNiaProPathTokenParser.Instance.GetEnumValue<ValvoNiaProSensorType>(data.DevicePathToken);
            if (sensorType == ValvoNiaProSensorType.FanSpeed)
            {
                ValvoNiaProFanNumber fanNumber = ValvoNiaProPathTokenParser.Instance.GetEnumValue<ValvoNiaProFanNumber>(data.DevicePathToken);
                return new AsetekProSensorID(sensorType, (byte)fanNumber);
            }
            return new AsetekProSensorID(sensorType);
        }

        public ISensorViewModel CreateSensor(DeviceCommunicationData data, DeviceWithCollectionViewModelBase device)
        {
            ISensorViewModel sensor = factory.CreateAsetekProSensorViewModel(device, CommunicationGetId(data));

            Action<object> stateCallback = null;
            if (sensor is AsetekProFanSensorViewModel)
            {
                stateCallback = arg => (device as ValvoNiaProViewModel).UpdateFanState(sensor as AsetekProFanSensorViewModel);
            }
            else if (sensor is AsetekProPumpSensorViewModel)
            {
                stateCallback = arg => (device as ValvoNiaProViewModel).UpdatePumpState(sensor as AsetekProPumpSensorViewModel);
            }
            else if (sensor is AsetekProLedColorSensorViewModel)
            {
                stateCallback = arg => (device as ValvoNiaProViewModel).UpdateLedState(sensor as AsetekProLedColorSensorViewModel);
            }

            // The callback runs once right away so the device reflects the new sensor's initial
            // state, then again on every SensorChangedObservable notification; other sensor types
            // get no callback.
            if (stateCallback != null)
            {
                stateCallback(null);
                sensor.SensorChangedObservable.Subscribe(stateCallback);
            }

            return sensor;
        }

        public AsetekProSensorID GetIdFunc(ISensorViewModel sensor)
        {
            return (sensor as IAsetekProSensor).SensorId;
        }

        public double GetValue(DeviceCommunicationData data, ISensorViewModel sensor)
        {
            // Fan and pump speeds are read as a 16-bit unsigned integer from the first two bytes,
            // temperature as a 32-bit float from the first four, both in the machine's byte order;
            // other types give NaN.
            ValvoNiaProSensorType sensorType = ValvoNiaProPathTokenParser.Instance.GetEnumValue<ValvoNiaProSensorType>(data.DevicePathToken);
            switch (sensorType)
            {
                case ValvoNiaProSensorType.FanSpeed:
                case ValvoNiaProSensorType.PumpSpeed:
                    return BitConverter.ToUInt16(data.Data, 0);
                case ValvoNiaProSensorType.Temperature:
                    return BitConverter.ToSingle(data.Data, 0);
                default:
                    return double.NaN;
            }
        }
    }
}
