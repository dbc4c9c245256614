/*
 * Defines the composite key for Jotun sensors and the component that maps incoming device data to
 * keys, sensor view models and readings. CommunicationGetId builds the key from one path token.
 * CreateSensor passes it to the factory and links new fans to their device through JotunMediator.
 * GetValue decodes the payload by sensor type, and GetIdFunc recovers the key from an existing
 * view model through IJotunSensor.
 */
using CyvaVan.Common.DevicesDefinitions.ProDevices.Enums;
using CyvaVan.Common.Shared.DataSerialization;
using CyvaVan.Common.Shared.DataSerialization.ProDevices;
using CyvaVan.Common.Shared.DevicesData;
using CyvaVan.Core.ViewModels.BarbudaAntigua.Jotun;
using CyvaVan.Core.ViewModels.Sensors.Fans;
using CyvaVan.Core.ViewModels.Sensors.Mediators;
using System.Collections.Generic;

namespace CyvaVan.Core.ViewModels.Sensors.Factories
{
    /// <summary>
    /// Struct equality compares all five properties, so IDs that differ in any one enum value count
    /// as distinct keys.
    /// </summary>
    public struct JotunSensorID
    {
        /// <summary>
        /// LedIndex is left at its default enum value because this constructor never sets it.
        /// </summary>
        public JotunSensorID(ProDeviceSensorType sensorType, ProDeviceFanIndexType fanIndex = ProDeviceFanIndexType.All,
            ProDeviceTempIndexType tempIndex = ProDeviceTempIndexType.All,
            ProDeviceVoltageIndexType voltageIndex = ProDeviceVoltageIndexType.Voltage12V) : this()
        {
            FanIndex = fanIndex;
            TempIndex = tempIndex;
            SensorType = sensorType;
            VoltageIndex = voltageIndex;
        }

        public ProDeviceFanIndexType FanIndex { get; set; }

        public ProDeviceTempIndexType TempIndex { get; set; }

        public ProDeviceVoltageIndexType VoltageIndex { get; set; }

        public ProDeviceLedStripIndexType LedIndex { get; set; }

        public ProDeviceSensorType SensorType { get; set; }
    }

    public class JotunSensorCollectionComponent : ISensorCollectionComponent<JotunSensorID>
    {
        private readonly SensorViewModelFactory factory;

        private Dictionary<JotunSensorID, ISensorViewModel> sensors;

        public JotunSensorCollectionComponent(SensorViewModelFactory sensorFactory)
        {
            factory = sensorFactory;
        }

        public JotunSensorID GetIdFunc(ISensorViewModel sensor)
        {
            // The cast throws InvalidCastException for any view model that is not an IJotunSensor.
            return ((IJotunSensor)sensor).SensorId;
        }

        public JotunSensorID CommunicationGetId(DeviceCommunicationData data)
        {
            // Each field is parsed separately from the same DevicePathToken. LedIndex is not read,
            // so it stays at its default.
            return new JotunSensorID(ProDevicePathTokenParser.Instance.GetEnumValue<ProDeviceSensorType>(data.DevicePathToken),
                ProDevicePathTokenParser.Instance.GetEnumValue<ProDeviceFanIndexType>(data.DevicePathToken),
                ProDevicePathTokenParser.Instance.GetEnumValue<ProDeviceTempIndexType>(data.DevicePathToken),
                ProDevicePathTokenParser.Instance.GetEnumValue<ProDeviceVoltageIndexType>(data.DevicePathToken));
        }

        public ISensorViewModel CreateSensor(DeviceCommunicationData data, DeviceWithCollectionViewModelBase device)
        {
            ISensorViewModel newSensor = factory.CreateJotunSensorViewModel(device, CommunicationGetId(data));
            // A fan needs its device kept in step, so it is registered with the mediator. The cast
            // throws if the device is not a JotunDeviceViewModel.
            var fan = newSensor as JotunFanSensorViewModel;
            if (fan != null)
            {
                JotunMediator.RegisterFan((JotunDeviceViewModel)device, fan);
            }
            return newSensor;
        }

        public double GetValue(DeviceCommunicationData data, ISensorViewModel sensor)
        {
            // FanRPM and FanCurrent payloads are decoded as unsigned 16-bit values, and every
            // other sensor type is decoded as a double.
            var sensorType = ProDevicePathTokenParser.Instance.GetEnumValue<ProDeviceSensorType>(data.DevicePathToken);

            switch (sensorType)
            {
                case ProDeviceSensorType.FanRPM:
                case ProDeviceSensorType.FanCurrent:
                    return ByteDataDeserializer.ConvertUInt16FromBytes(data.Data);
                default:
                    return ByteDataDeserializer.ConvertDoubleFromBytes(data.Data);
            }
        }

        public void CacheExistingSensors(Dictionary<JotunSensorID, ISensorViewModel> existingSensors)
        {
            // Keeps a reference to the caller's dictionary rather than copying it.
            sensors = existingSensors;
        }
    }
}
