/*
 * Stands in for a Barbuda device by wiring one BarbudaDeviceSimulator into a reader mock and a
 * writer mock, so control requests passed to ProcessControlData change the readings later reported
 * through Accept. Accept runs the GetDeviceData iterator to the end and hands the visitor one
 * array. In order, the array holds the firmware version, fans that are not marked unavailable,
 * available temperature sensors, all voltages, an LED channel entry, and colours for LED groups in
 * Orbit mode. Bootloader entry and completion are reported back to the enumerator mock through
 * callbacks set up in the constructor.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CyvaVan.Common.DevicesDefinitions.BarbudaAntigua.Barbuda;
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.Shared.Communication;
using CyvaVan.Common.Shared.DataSerialization;
using CyvaVan.Common.Shared.DataSerialization.Barbuda;
using CyvaVan.Common.Shared.DevicesData;
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Common.Shared.Settings.Led;
using CyvaVan.Common.Shared.Utils;
using CyvaVan.Module.HidDevices.Barbuda.Definitions;
using CyvaVan.Module.HidDevices.Barbuda.Device;
using CyvaVan.Module.HidDevices.Barbuda.Interface;
using CyvaVan.Module.HidDevices.BarbudaAntigua.Led;


namespace CyvaVan.Module.HidDevices.Barbuda.Mocks
{
    /// <summary>
    /// Test double for IBarbudaDevice that serves simulated readings and takes fan requests; the
    /// other members that would send commands to hardware do nothing.
    /// </summary>
    internal class BarbudaDeviceMock : IBarbudaDevice
    {
        /// <summary>
        /// The lambdas capture this mock, so the enumerator is told which device entered the
        /// bootloader or finished it.
        /// </summary>
        public BarbudaDeviceMock(string serial, bool isIncludeDeviation, BarbudaDevicesEnumeratorMock enumerator)
        {
            Serial = serial;
            var simulator = new BarbudaDeviceSimulator(isIncludeDeviation);
            DataReader = new BarbudaDataReaderMock(simulator);
            DataWriter = new BarbudaDataWriterMock(simulator, () => enumerator.OnEnterBootloader(this));
            Bootloader = new BarbudaBootloaderMock(serial, () => enumerator.OnBootloadFinished(this));
        }

        #region IBarbudaDevice

        public IBarbudaDataReader DataReader { get; private set; }
        public IBarbudaDataWriter DataWriter { get; private set; }
        public string Serial { get; private set; }
        /// <summary>
        /// A new instance is built on each access from two fixed strings and the serial; sensor
        /// readings use BarbudaDeviceDefinition identifiers instead.
        /// </summary>
        public DeviceInstance DeviceInstance { get { return new DeviceInstance("0c10", "1b1c", Serial); } }
        public BarbudaBootloaderMock Bootloader { get; private set; }

        public Task Accept(ISensorVisitor visitor, IGroupsService groupsService)
        {
            // ToArray forces every reader call to happen here, before the visitor runs; the work
            // is synchronous, so the returned task is already complete.
            visitor.Visit(GetDeviceData(groupsService).ToArray());

            return CompletedTask.Empty;
        }

        public void SetAllFans100Percents()
        {
        }

        public void SetAllLeds(CyvaVan.Common.Shared.Settings.CachedSettings.IReadableSettings settings, RgbColor color)
        {
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// Fan and bootloader requests drive the simulator as the device's own writes do; other
        /// requests are dropped.
        /// </summary>
        public void ProcessControlData(DeviceCommunicationData data)
        {
            var parser = BarbudaPathTokenParser.Instance;
            // Fan, controller and temperature indexes are all parsed from the same path token; the
            // fan index is read even for Bootloader, which does not use it.
            var fanIndex = parser.GetEnumValue<BarbudaFanIndexType>(data.DevicePathToken);
            switch (parser.GetEnumValue<BarbudaControllerType>(data.DevicePathToken))
            {
                case BarbudaControllerType.Percent:
                    // Payload width follows the controller: Percent decodes one byte as fan power,
                    // Rpm decodes a UInt16 as fan speed.
                    DataWriter.WriteFanPower(fanIndex, ByteDataDeserializer.ConvertByteFromBytes(data.Data));
                    return;

                case BarbudaControllerType.Rpm:
                    DataWriter.WriteFanSpeed(fanIndex, ByteDataDeserializer.ConvertUInt16FromBytes(data.Data));
                    return;

                case BarbudaControllerType.Preset:
                    // A preset pairs the temperature index from the token with the fan index and a
                    // decoded speed/temperature preset.
                    DataWriter.WriteFanCurve(parser.GetEnumValue<BarbudaTempIndexType>(data.DevicePathToken), fanIndex, ByteDataDeserializer.ConvertBarbudaFanSpeedTempPresetDataFromBytes(data.Data));
                    return;

                case BarbudaControllerType.Bootloader:
                    DataWriter.EnterBootloader();
                    return;
            }
        }

        public void UpdateExternalTemperature(IGroupsService groupsService)
        {
        }

        #endregion

        #region private methods

        private IEnumerable<DeviceCommunicationData> GetDeviceData(IGroupsService groupsService)
        {
            DeviceCommunicationData data;

            // Every non-LED reading is created through this factory, so all of them share one
            // parent device built from DistinguishInfo and the serial.
            var factory = new DeviceCommunicationDataFactory(new DeviceInstance(BarbudaDeviceDefinition.DistinguishInfo, Serial), BarbudaPathTokenParser.Instance);
            data = factory.CreateData(DataReader.ReadFirmwareVersion(), BarbudaSensorType.GeneralPurpose);
            yield return data;

            #region fans

            var fanStates = DataReader.ReadFanState();

            // Only the first six fan values are visited, and each one's int value indexes
            // fanStates, so the state array must be at least that long. Any state other than
            // FAN_STATE_NOT_AVAILABLE still yields a speed.
            foreach (var indexType in GetEnumValues<BarbudaFanIndexType>(6))
            {
                if (fanStates[(int)indexType] == BarbudaFanStateCode.FAN_STATE_NOT_AVAILABLE)
                    continue;

                data = factory.CreateData(DataReader.ReadFanSpeed(indexType), BarbudaSensorType.Fan, indexType);
                yield return data;
            }

            #endregion

            BarbudaTempStateCode[] tempStates = DataReader.ReadTempState();

            // Stricter than the fan loop: only the exact TEMP_SENSOR_STATE_AVAILABLE state yields
            // a reading, for the first four temperature indexes.
            foreach (var indexType in GetEnumValues<BarbudaTempIndexType>(4))
            {
                // workaround for devices with missing sensors
                if (tempStates[(int)indexType] != BarbudaTempStateCode.TEMP_SENSOR_STATE_AVAILABLE)
                    continue;

                data = factory.CreateData(DataReader.ReadTempValue(indexType), BarbudaSensorType.Temp, indexType);
                yield return data;
            }

            // Voltages have no state check; every rail is reported.
            foreach (var indexType in EnumsUtil.GetAllValuesEnum<BarbudaVoltageIndexType>())
            {
                data = factory.CreateData(DataReader.ReadVoltageValue(indexType), BarbudaSensorType.Voltage, indexType);
                yield return data;
            }

            #region Leds

            // LED readings get a separate parent instance built from LedDistinguishInfo. A single
            // LedChannel entry with value 0 comes before the per-group colours.
            var ledFactory = new DeviceCommunicationDataFactory(new DeviceInstance(BarbudaDeviceDefinition.LedDistinguishInfo, Serial), BarbudaPathTokenParser.Instance);
            data = ledFactory.CreateData(0, BarbudaSensorType.LedChannel);
            yield return data;

            foreach (var indexType in EnumsUtil.GetAllValuesEnum<BarbudaLedStripIndexType>())
            {
                foreach (var container in GetColorContainerData(groupsService, indexType))
                {
                    // Each container becomes one Led entry, keyed by strip and group index and
                    // carrying the colour as bytes.
                    data = ledFactory.CreateData(container.RgbColor.ToByteArray(), BarbudaSensorType.Led, container.LedStripIndex, container.LedGroupIndex);
                    yield return data;
                }
            }

            #endregion
        }

        /// <summary>
        /// Take returns the first totalCount values in the order EnumsUtil yields them, or all of
        /// them if there are fewer.
        /// </summary>
        private IEnumerable<T> GetEnumValues<T>(int totalCount)
        {
            return EnumsUtil.GetAllValuesEnum<T>().Take(totalCount);
        }

        #endregion

        #region private methods

        /// <summary>
        /// Strip settings are looked up by the LedChannel sensor name. Only ledIndex varies between
        /// calls; the fan, temperature and voltage arguments are fixed.
        /// </summary>
        private IEnumerable<BarbudaLedColorContainer> GetColorContainerData(IGroupsService groupsService, BarbudaLedStripIndexType ledIndex)
        {
            var ledStripInstance = new DeviceInstance(BarbudaDeviceDefinition.LedDistinguishInfo, Serial);

            var sensor = new SensorInstance()
            {
                ParentDevice = ledStripInstance,
                OriginalName = BarbudaUtils.GetBarbudaSensorName(BarbudaSensorType.LedChannel, BarbudaFanIndexType.Fan1, BarbudaTempIndexType.Temp1, BarbudaVoltageIndexType.Voltage3p3v, ledIndex)
            };

            LedStripGeneralSettings stripSettings = groupsService.Settings.GetLedStripGeneralSettings(sensor, true);

            // A strip without general settings contributes no colours.
            if (stripSettings == null)
                yield break;

            // groupIndex follows each group's position in StripGroupIdentifiers, including groups
            // that yield nothing. For example, the third group is cast as index 2 and named with
            // 3, because LedStripNamingRule is given groupIndex + 1.
            byte groupIndex = 0;

            foreach (var ledGroupId in stripSettings.StripGroupIdentifiers)
            {
                var groupSensor = new SensorInstance(
                    ledStripInstance,
                    LedStripNamingRule.GetName(BarbudaUtils.GetBarbudaSensorName(BarbudaSensorType.LedChannel, BarbudaFanIndexType.Fan1, BarbudaTempIndexType.Temp1, BarbudaVoltageIndexType.Voltage3p3v, ledIndex), groupIndex + 1),
                    ledGroupId);

                // Get current orbit color
                LedStripGroupSettings groupSettings = groupsService.Settings.GetLedStripGroupSettings(groupSensor, true);
                // Only groups in Orbit mode that also have a GroupSetting yield a colour. That
                // colour is interpolated from the temperature of the group setting's Temp source.
                if (groupSettings != null && groupSettings.StripGroup.Mode == LedStripGroupMode.Orbit)
                {
                    GroupSetting groupSetting = groupsService.GetGroupSetting(groupSensor);
                    if (groupSetting != null)
                    {
                        double colorTemp = groupsService.GetGroupTemperature(groupSetting.Temp);
                        yield return new BarbudaLedColorContainer(ledIndex, (BarbudaLedGroupIndexType)groupIndex, BarbudaAntiguaLedColorInterpolator.Interpolate(groupSettings.StripGroup, colorTemp));
                    }
                }
                groupIndex++;
            }
        }
        #endregion
    }
}
