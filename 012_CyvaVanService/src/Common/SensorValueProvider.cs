/*
 * Turns raw device communication records into typed sensor readings and publishes them as an
 * observable stream. Visit walks a batch of records and hands each one to the base class. The
 * per-device handler overrides here each pick a path-token parser, a byte converter and a lookup
 * table, then pass them to DoHandleData. DoHandleData reads the sensor kind from the device path
 * token and drops kinds that are missing from the table. It then converts the payload, names the
 * reading and pushes it to every subscriber of SensorValues; temperature readings are also
 * recorded in the groups service.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reactive.Subjects;

using CyvaVan.Common.DevicesDefinitions.ValvoNia;
using CyvaVan.Common.DevicesDefinitions.BarbudaAntigua.Barbuda;
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.DevicesDefinitions.CpuId;
using CyvaVan.Common.DevicesDefinitions.Dram;
using CyvaVan.Common.DevicesDefinitions.Zalvivo;
using CyvaVan.Common.DevicesDefinitions.PowerSupplyUnit;
using CyvaVan.Common.DevicesDefinitions.Robbins;
using CyvaVan.Common.DevicesDefinitions.Coolit;
using CyvaVan.Common.Shared.Communication;
using CyvaVan.Common.Shared.DataSerialization.ValvoNia;
using CyvaVan.Common.Shared.DataSerialization.Barbuda;
using CyvaVan.Common.Shared.DataSerialization;
using CyvaVan.Common.Shared.DataSerialization.Coolit;
using CyvaVan.Common.Shared.DataSerialization.CpuId;
using CyvaVan.Common.Shared.DataSerialization.Dram;
using CyvaVan.Common.Shared.DataSerialization.Zalvivo;
using CyvaVan.Common.Shared.DataSerialization.PowerSupplyUnit;
using CyvaVan.Common.Shared.DataSerialization.Robbins;
using CyvaVan.Common.Shared.DevicesData;
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Common.Shared.Utils;
using CyvaVan.Module.HidDevices.Barbuda;
using CyvaVan.Module.HidDevices.Coolit;
using CyvaVan.Service.Utils;
using CyvaVan.Service.Common.Services;
using CyvaVan.Common.Shared.Settings.CachedSettings;

namespace CyvaVan.Service.Common
{
    /// <summary>
    /// Pairs one converted reading with the sensor it belongs to; it is a mutable struct, so each
    /// subscriber receives its own copy.
    /// </summary>
    internal struct SensorValue
    {
        public SensorValue(SensorInstance instance, double value)
        {
            // Clearing the whole struct first gives every backing field a definite value, which
            // the compiler requires in a struct constructor before the auto-property setters below
            // may be called.
            this = default(SensorValue);
            Value = value;
            Sensor = instance;
        }

        public double Value { get; set; }
        public SensorInstance Sensor { get; set; }
    }

    /// <summary>
    /// The tables built in the constructor decide which sensor kinds of each device family get
    /// published, and under which category.
    /// </summary>
    internal class SensorValueProvider : DeviceDataHandlerBase, ISensorVisitor
    {
        private readonly IGroupsService groups;
        /// <summary>
        /// Each table maps one device family's sensor enum to Temperature, Fan or Pump; an enum
        /// value missing from its table is never published.
        /// </summary>
        private readonly ReadOnlyDictionary<ZalvivoSensorType, SupportedSensorType> flextonicsSupportedMap;
        private readonly ReadOnlyDictionary<PowerSupplyUnitSensorType, SupportedSensorType> psuSupportedMap;
        private readonly ReadOnlyDictionary<CpuIdDeviceSensorType, SupportedSensorType> cpuIdSupportedMap;
        private readonly ReadOnlyDictionary<ValvoNiaSensorType, SupportedSensorType> valvoNiaIdSupportedMap;
        private readonly ReadOnlyDictionary<CoolitSensorType, SupportedSensorType> coolitCoolerIdSupportedMap;
        private readonly ReadOnlyDictionary<RobbinsPsuSensorType, SupportedSensorType> robbinsPsuSupportedMap;
        private readonly ReadOnlyDictionary<BarbudaSensorType, SupportedSensorType> barbudaIdSupportedMap;
        private readonly ReadOnlyDictionary<DramSensorType, SupportedSensorType> dramSupportedMap;

        /// <summary>
        /// Fallback display names for readings whose handler supplies no name; it has an entry for
        /// every SupportedSensorType value, so the lookup in CreateSensorValue cannot miss.
        /// </summary>
        private readonly ReadOnlyDictionary<SupportedSensorType, string> sensorTypeNamesMap = DictionaryCreator.AsReadOnly(new Dictionary<SupportedSensorType, string>()
        {
            { SupportedSensorType.Temperature, "Temp"},
            { SupportedSensorType.Fan, "Fan"},
            { SupportedSensorType.Pump, "Pump"}
        });

        /// <summary>
        /// Shared by every handler call; OnNext on it runs the subscribers synchronously on the
        /// thread that delivered the data, before DoHandleData continues.
        /// </summary>
        private Subject<SensorValue> sensorsDataSubject = new Subject<SensorValue>();

        public SensorValueProvider(IGroupsService groupsService)
        {
            // Argument order is temperature, fan, pump. Here TemperatureT maps to Temperature,
            // while TemperatureA sits in the fan slot, so it is published with the Fan category
            // and the default name "Fan"; the same slot rule makes Temp2 and CpuLoad Fan entries
            // below.
            flextonicsSupportedMap = DictionaryCreator.AsReadOnly(this.CreateSupportedSensorsMap<ZalvivoSensorType>(ZalvivoSensorType.TemperatureT, ZalvivoSensorType.TemperatureA, null));
            psuSupportedMap = DictionaryCreator.AsReadOnly(this.CreateSupportedSensorsMap<PowerSupplyUnitSensorType>(PowerSupplyUnitSensorType.Temp1, PowerSupplyUnitSensorType.Temp2, null));
            cpuIdSupportedMap = DictionaryCreator.AsReadOnly(this.CreateSupportedSensorsMap<CpuIdDeviceSensorType>(CpuIdDeviceSensorType.Temp, CpuIdDeviceSensorType.CpuLoad, null));
            valvoNiaIdSupportedMap = DictionaryCreator.AsReadOnly(this.CreateSupportedSensorsMap<ValvoNiaSensorType>(ValvoNiaSensorType.Temp1, ValvoNiaSensorType.Fan, ValvoNiaSensorType.Pump));
            coolitCoolerIdSupportedMap = DictionaryCreator.AsReadOnly(this.CreateSupportedSensorsMap<CoolitSensorType>(CoolitSensorType.Temperature, CoolitSensorType.Fan, CoolitSensorType.Pump));
            // Only one entry, Fan tagged Fan; every other Robbins sensor kind is ignored by
            // DoHandleData.
            robbinsPsuSupportedMap = DictionaryCreator.AsReadOnly(this.CreateSupportedSensorsMap<RobbinsPsuSensorType>(null, RobbinsPsuSensorType.Fan, null));
            barbudaIdSupportedMap = DictionaryCreator.AsReadOnly(this.CreateSupportedSensorsMap<BarbudaSensorType>(BarbudaSensorType.Temperature, BarbudaSensorType.Fan, null));
            // A single entry as well: DRAM temperature only.
            dramSupportedMap = DictionaryCreator.AsReadOnly(this.CreateSupportedSensorsMap<DramSensorType>(DramSensorType.Temperature, null, null));

            groups = groupsService;
            // Settings holds what the groups service's Settings returned at construction time; it
            // is not read again later.
            Settings = groups.Settings;
        }

        /// <inheritdoc />
        public IObservable<SensorValue> SensorValues
        {
            get { return sensorsDataSubject; }
        }

        /// <inheritdoc />
        public IReadableSettings Settings { get; private set; }

        /// <inheritdoc />
        public void Visit(DeviceCommunicationData[] communicationData)
        {
            // A null array throws here; an empty one publishes nothing.
            foreach (DeviceCommunicationData data in communicationData)
            {
                DoHandleDeviceData(data);
            }
        }

        /// <inheritdoc />
        protected override void HandleZalvivoData(DeviceCommunicationData data)
        {
            // No name or fan/pump converter is passed, so readings get the default names and every
            // slot uses ConvertDoubleFromBytes.
            this.DoHandleData(data, ZalvivoPathTokenParser.Instance, ByteDataDeserializer.ConvertDoubleFromBytes, flextonicsSupportedMap);
        }

        /// <inheritdoc />
        protected override void HandleHXPsuData(DeviceCommunicationData data)
        {
            this.DoHandleData(data, PowerSupplyUnitPathTokenParser.Instance, ByteDataDeserializer.ConvertDoubleFromBytes, psuSupportedMap);
        }

        /// <inheritdoc />
        protected override void HandleCpuIdData(DeviceCommunicationData data)
        {
            // The display name is read from the payload itself; if it comes back null,
            // CreateSensorValue falls back to the category name.
            string sensorName = ByteDataDeserializer.ConvertNameFromBytes<float>(data.Data);
            this.DoHandleData(data, CpuIdDevicePathTokenParser.Instance, b => ByteDataDeserializer.ConvertFloatFromBytes(b), cpuIdSupportedMap, sensorName);
        }

        /// <inheritdoc />
        protected override void HandleAsetekData(DeviceCommunicationData data)
        {
            // Fan and pump readings are the first two payload bytes read as an unsigned 16-bit
            // integer, while temperatures go through the float converter.
            this.DoHandleData(data, ValvoNiaPathTokenParser.Instance, b => ByteDataDeserializer.ConvertFloatFromBytes(b), valvoNiaIdSupportedMap, null,
                b => BitConverter.ToUInt16(data.Data, 0));
        }

        /// <inheritdoc />
        protected override void HandleCoolitData(DeviceCommunicationData data)
        {
            var parser = CoolitPathTokenParser.Instance;
            // Address, sensor kind and the model derived from the product id together build the
            // reading's name, instead of the generic "Temp", "Fan" or "Pump".
            CoolitSensorAddress coolitAddress = parser.GetEnumValue<CoolitSensorAddress>(data.DevicePathToken);
            CoolitSensorType coolitSensorType = parser.GetEnumValue<CoolitSensorType>(data.DevicePathToken);
            string sensorName = CoolitUtils.GetCoolitSensorName(coolitSensorType, coolitAddress, CoolitUtils.GetModelFromPid(data.DeviceInfo.DeviceTypeInfo.Pid));
            // Fan and pump values are the first four payload bytes as a signed 32-bit integer;
            // temperatures use the double converter.
            this.DoHandleData(data, parser, b => ByteDataDeserializer.ConvertDoubleFromBytes(b), coolitCoolerIdSupportedMap, sensorName, b => BitConverter.ToInt32(data.Data, 0));
        }

        /// <inheritdoc />
        protected override void HandleRobbinsPSUData(DeviceCommunicationData data)
        {
            this.DoHandleData(data, RobbinsPsuPathTokenParser.Instance, ByteDataDeserializer.ConvertDoubleFromBytes, robbinsPsuSupportedMap);
        }

        /// <inheritdoc />
        protected override void HandleBarbudaData(DeviceCommunicationData data)
        {
            var parser = BarbudaPathTokenParser.Instance;
            // Four enum values are read from the same path token to build the name; the LED-strip
            // and byte arguments are fixed, so only the sensor type and the three indexes vary it.
            BarbudaSensorType sensorType = parser.GetEnumValue<BarbudaSensorType>(data.DevicePathToken);
            BarbudaFanIndexType fanIndex = BarbudaPathTokenParser.Instance.GetEnumValue<BarbudaFanIndexType>(data.DevicePathToken);
            BarbudaTempIndexType tempIndex = BarbudaPathTokenParser.Instance.GetEnumValue<BarbudaTempIndexType>(data.DevicePathToken);
            BarbudaVoltageIndexType voltageIndex = BarbudaPathTokenParser.Instance.GetEnumValue<BarbudaVoltageIndexType>(data.DevicePathToken);
            string sensorName = BarbudaUtils.GetBarbudaSensorName(sensorType, fanIndex, tempIndex, voltageIndex, BarbudaLedStripIndexType.LedStrip_DIMM0, (byte)0);

            // Fan readings are the first two bytes as an unsigned 16-bit integer; temperatures use
            // the double converter.
            this.DoHandleData(data, parser, b => ByteDataDeserializer.ConvertDoubleFromBytes(b), barbudaIdSupportedMap, sensorName, b => BitConverter.ToUInt16(data.Data, 0));
        }

        protected override void HandleDramData(DeviceCommunicationData data)
        {
            // As with CpuId, the name comes from the payload, and the float converter serves every
            // slot in the table.
            this.DoHandleData(data, DramPathTokenParser.Instance, b => ByteDataDeserializer.ConvertFloatFromBytes(b), dramSupportedMap, ByteDataDeserializer.ConvertNameFromBytes<float>(data.Data));
        }

        /// <summary>
        ///     Does the handle data.
        /// </summary>
        /// <typeparam name="EnumType"> The type of the enum type. </typeparam>
        /// <param name="data">            The data. </param>
        /// <param name="parser">          The parser. </param>
        /// <param name="deserializer">    The deserializer. </param>
        /// <param name="supportedSensorsMap"> The supported types. </param>
        /// <param name="name">            (Optional) the name. </param>
        /// <param name="fanPumpDeserializer"> (Optional) the fan pump deserializer. </param>
        private void DoHandleData<EnumType>(DeviceCommunicationData data, BaseDevicePathTokenParser parser, Func<byte[], double> deserializer, IDictionary<EnumType, SupportedSensorType> supportedSensorsMap,
            string name = null, Func<byte[], double> fanPumpDeserializer = null)
            where EnumType : struct, IConvertible
        {
            // The path token, not the payload, decides which sensor kind a record carries.
            var type = parser.GetEnumValue<EnumType>(data.DevicePathToken);
            // Unsupported kinds return without publishing anything or touching group temperatures.
            if (supportedSensorsMap.ContainsKey(type))
            {
                double value = 0;
                SupportedSensorType sensType = supportedSensorsMap[type];
                // Fan and Pump use the family-specific converter when one was given; otherwise
                // they use the general deserializer, like temperatures. For example, a Coolit fan
                // record goes through ToInt32 on its first four bytes, while a Robbins fan record
                // goes through ConvertDoubleFromBytes.
                if (sensType == SupportedSensorType.Fan || sensType == SupportedSensorType.Pump)
                {
                    if (fanPumpDeserializer != null)
                    {
                        value = fanPumpDeserializer(data.Data);
                    }
                    else
                    {
                        value = deserializer(data.Data);
                    }
                }
                else
                {
                    value = deserializer(data.Data);
                }

                var sensValue = CreateSensorValue(value, data.DeviceInfo, sensType, name);

                // Subscribers see the value before the group temperature is updated below.
                sensorsDataSubject.OnNext(sensValue);

                // Store temperature value in groups
                if (sensType == SupportedSensorType.Temperature)
                {
                    // Fan and pump values never reach the groups service.
                    groups.SetOrUpdateGroupTemperature(sensValue.Sensor, sensValue.Value);
                }
            }
        }

        private SensorValue CreateSensorValue(double value, DeviceInstance device, SupportedSensorType sensType, string sensorName = null)
        {
            // A name supplied by the handler wins. For example, a Robbins fan reading has no name
            // and becomes "Fan", while a Coolit reading keeps its built name.
            string name = sensorName ?? sensorTypeNamesMap[sensType];
            return new SensorValue(new SensorInstance(device, name), value);
        }

        /// <summary>
        /// Slots map to Temperature, Fan and Pump in that order; a null slot adds nothing. Because
        /// the indexer is used, if two slots get the same enum value, the later category overwrites
        /// the earlier one instead of throwing.
        /// </summary>
        private Dictionary<EnumType, SupportedSensorType> CreateSupportedSensorsMap<EnumType>(EnumType? temp, EnumType? fan, EnumType? pump) where EnumType : struct
        {
            Dictionary<EnumType, SupportedSensorType> result = new Dictionary<EnumType, SupportedSensorType>();
            Action<EnumType?, SupportedSensorType> addAction = (key, value) =>
                {
                    if (key.HasValue)
                    {
                        result[key.Value] = value;
                    }
                };

            addAction(temp, SupportedSensorType.Temperature);
            addAction(fan, SupportedSensorType.Fan);
            addAction(pump, SupportedSensorType.Pump);

            return result;
        }

        /// <summary>
        /// These three categories are the only ones; anything a device reports outside the tables
        /// is never turned into a SensorValue.
        /// </summary>
        private enum SupportedSensorType
        {
            Temperature,
            Fan,
            Pump
        }
    }
}
