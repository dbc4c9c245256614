/*
 * Drives one HID fan and LED controller: it reads sensors, applies control commands and pushes
 * external temperatures. The constructor wires a HID communication handler into a data processor,
 * which serves as both the reader and the writer. It then settles a serial number and builds two
 * device keys, one for sensors and one for the LED part. Accept reads firmware, LED colours,
 * temperatures, fans and voltages into communication data. ProcessControlData routes incoming
 * path-tagged commands to fan or LED writes. LED writes record each group's mode in a static
 * store, and UpdateExternalTemperature later reads that store back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using CyvaVan.Common.DevicesDefinitions.BarbudaAntigua;
using CyvaVan.Common.DevicesDefinitions.BarbudaAntigua.Barbuda;
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.Shared.Communication;
using CyvaVan.Common.Shared.DataSerialization;
using CyvaVan.Common.Shared.DataSerialization.Barbuda;
using CyvaVan.Common.Shared.DevicesData;
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Common.Shared.Settings.Led;
using CyvaVan.Common.Shared.Utils;
using CyvaVan.Module.HidDevices.Antigua.Definitions.Led;
using CyvaVan.Module.HidDevices.Barbuda.Definitions;
using CyvaVan.Module.HidDevices.Barbuda.Interface;
using CyvaVan.Module.HidDevices.BarbudaAntigua;
using CyvaVan.Module.HidDevices.BarbudaAntigua.Barbuda.Device;
using CyvaVan.Module.HidDevices.BarbudaAntigua.Led;

namespace CyvaVan.Module.HidDevices.Barbuda.Device
{
    public class BarbudaDevice : IBarbudaDevice, IDisposable
    {
        /// <summary>
        /// Shared by every instance and keyed by LED instance key, strip and slot. It holds the
        /// mode last written to each LED group slot, so temperature pushes go only to slots the
        /// device currently runs as TriColorStatic.
        /// </summary>
        private static readonly LedGroupStateStorage<LedStripGroupMode> modes =
            new LedGroupStateStorage<LedStripGroupMode>();

        private BarbudaHidCommunicationHandler hidCommunicationHandler;

        private readonly BarbudaDataProcessor dataProcessor;
        /// <summary>
        /// Taken from the HID device at construction; WriteLed compares it against V01WithPortType
        /// to decide whether a port type command is sent.
        /// </summary>
        private BarbudaAntiguaProtocol protocol;

        public BarbudaDevice(
            BarbudaAntiguaHidDevice hidDevice,
            BarbudaDevicesEnumerator enumerator)
        {
            this.hidCommunicationHandler = new BarbudaHidCommunicationHandler(hidDevice);
            // The processor gets the enumerator's bootloader callback; the Bootloader control case
            // below relies on it after closing the handler.
            this.dataProcessor = new BarbudaDataProcessor(this.hidCommunicationHandler, enumerator.OnEnterBootloader);

            var serial = this.DataReader.ReadDeviceId();

            // A zero id is replaced by a random 32-bit value built little-endian from the first
            // four GUID bytes and written back to the device. Later reads then return the same
            // non-zero id, which keeps the keys stable.
            if (serial == 0)
            {
                var bytes = Guid.NewGuid().ToByteArray();
                serial = bytes[0] | ((uint)bytes[1] << 8) | ((uint)bytes[2] << 16) | ((uint)bytes[3] << 24);
                this.DataWriter.WriteDeviceId(serial);
            }

            this.protocol = hidDevice.Protocol.GetProtocol();

            // Formatted as uppercase hex without leading zeros, e.g. 0x00A1B2C3 gives "A1B2C3";
            // both instance keys below are built from this string.
            this.Serial = serial.ToString("X");
            this.InstanceKey = new DeviceInstance(
                BarbudaDeviceDefinition.DistinguishInfo,
                this.Serial);

            this.LedInstanceKey = new DeviceInstance(
                BarbudaDeviceDefinition.LedDistinguishInfo,
                this.Serial);
        }

        public IBarbudaDataReader DataReader
        {
            get
            {
                return this.dataProcessor;
            }
        }

        public IBarbudaDataWriter DataWriter
        {
            get
            {
                return this.dataProcessor;
            }
        }

        public string Serial { get; private set; }

        public DeviceInstance InstanceKey { get; private set; }

        public DeviceInstance LedInstanceKey { get; private set; }

        public Task Accept(ISensorVisitor visitor, IGroupsService groupsService)
        {
            // ToArray forces the lazy GetDeviceData iterator here, so all device reads happen
            // inside this call before the visitor sees them.
            visitor.Visit(this.GetDeviceData(groupsService).ToArray());

            return CompletedTask.Empty;
        }

        /// <summary>
        /// Only fans whose state byte is non-zero are driven, at power 100, across the first six
        /// fan index values.
        /// </summary>
        public void SetAllFans100Percents()
        {
            var fanStates = this.DataReader.ReadFanState();

            foreach (var index in this.GetEnumValues<BarbudaFanIndexType>(6))
            {
                if (fanStates[(int)index] != 0)
                {
                    this.DataWriter.WriteFanPower(index, 100);
                }
            }
        }

        /// <summary>
        /// Each strip is rewritten from its stored settings with the given colour; the trigger is
        /// sent once, after both strips are written.
        /// </summary>
        public void SetAllLeds(CyvaVan.Common.Shared.Settings.CachedSettings.IReadableSettings settings, RgbColor color)
        {
            this.SetAllLeds(settings, color, BarbudaLedStripIndexType.First);
            this.SetAllLeds(settings, color, BarbudaLedStripIndexType.Second);

            this.DataWriter.WriteLedTriggerAll();
        }

        public void ProcessControlData(DeviceCommunicationData data)
        {
            var pathTokenParser = BarbudaPathTokenParser.Instance;

            var path = data.DevicePathToken;
            var bytes = data.Data;

            // All three indexes are parsed from the same path up front; each case below uses only
            // the ones it needs, and an unlisted controller type writes nothing.
            var fanIndex = pathTokenParser.GetEnumValue<BarbudaFanIndexType>(path);
            var tempIndex = pathTokenParser.GetEnumValue<BarbudaTempIndexType>(path);

            var controlType = pathTokenParser.GetEnumValue<BarbudaControllerType>(path);
            switch (controlType)
            {
                case BarbudaControllerType.Percent:
                    this.DataWriter.WriteFanPower(fanIndex, ByteDataDeserializer.ConvertByteFromBytes(bytes));
                    return;

                case BarbudaControllerType.Rpm:
                    this.DataWriter.WriteFanSpeed(
                        fanIndex,
                        ByteDataDeserializer.ConvertUInt16FromBytes(bytes));
                    return;

                case BarbudaControllerType.Preset:
                    this.DataWriter.WriteFanCurve(
                        tempIndex,
                        fanIndex,
                        ByteDataDeserializer.ConvertBarbudaFanSpeedTempPresetDataFromBytes(bytes));
                    return;
                case BarbudaControllerType.Bootloader:
                    this.DataWriter.EnterBootloader();
                    // The handler is closed right after the bootloader request, so this device
                    // object cannot talk to the hardware afterwards.
                    this.hidCommunicationHandler.Close();
                    return;

                case BarbudaControllerType.Led:
                    this.HandleLed(bytes);
                    return;
            }
        }

        public void UpdateExternalTemperature(IGroupsService groupsService)
        {
            var fanStates = this.DataReader.ReadFanState();

            foreach (var enumIndex in this.GetEnumValues<BarbudaFanIndexType>(6))
            {
                if (fanStates[(int)enumIndex] != 0)
                {
                    this.UpdateExternalTemperatureFan(groupsService, enumIndex);
                }
            }

            // LED strips are handled for every slot regardless of fan state; only the first two
            // strip index values are used.
            var ledIndexes = this.GetEnumValues<BarbudaLedStripIndexType>(2);
            foreach (var ledIndex in ledIndexes)
            {
                this.UpdateExternalTemperatureLed(groupsService, ledIndex);
            }
        }

        public void Dispose()
        {
            this.hidCommunicationHandler.Dispose();
        }

        /// <summary>
        /// Keeps each group's slot but overrides its colour. TriColorStatic groups keep their three
        /// temperature thresholds with all three colours set to the given colour. Every other
        /// group, including one with no stored group settings, becomes a StaticColor group.
        /// Brightness and strip mode come from the strip's general settings; without those settings
        /// nothing is written.
        /// </summary>
        private void SetAllLeds(CyvaVan.Common.Shared.Settings.CachedSettings.IReadableSettings settings, RgbColor color, BarbudaLedStripIndexType ledIndex)
        {
            var stripId = new SensorInstance(
                this.LedInstanceKey,
                BarbudaUtils.GetBarbudaSensorName(
                    BarbudaSensorType.LEDControler,
                    BarbudaFanIndexType.Fun1,
                    BarbudaTempIndexType.Temp1,
                    BarbudaVoltageIndexType.Voltage1,
                    ledIndex,
                    BarbudaLedGroupIndexType.Group1));

            var generalSettings = settings.GetLedStripGeneralSettings(stripId, true);
            if (generalSettings != null)
            {
                var brightness = generalSettings.Brightness;

                var newParts = new List<LedStripGroup>();

                // Group names are numbered from 1, the same as the i + 1 naming in
                // UpdateExternalTemperatureLed and GetColorContainerData.
                int i = 1;
                foreach (var groupIdentifier in generalSettings.StripGroupIdentifiers)
                {
                    var sensorId = new SensorInstance(
                        this.LedInstanceKey,
                        LedStripNamingRule.GetName(
                            BarbudaUtils.GetBarbudaSensorName(
                                BarbudaSensorType.LEDControler,
                                BarbudaFanIndexType.Fun1,
                                BarbudaTempIndexType.Temp1,
                                BarbudaVoltageIndexType.Voltage1,
                                ledIndex,
                                BarbudaLedGroupIndexType.Group1),
                            i++),
                        groupIdentifier);

                    var groupSettings = settings.GetLedStripGroupSettings(sensorId, true);
                    if (groupSettings != null)
                    {
                        var part = groupSettings.StripGroup;
                        if (part.Mode == LedStripGroupMode.TriColorStatic)
                        {
                            newParts.Add(new LedStripGroup
                                             {
                                                 TempFirst = groupSettings.StripGroup.TempFirst,
                                                 TempSecond = groupSettings.StripGroup.TempSecond,
                                                 TempThird = groupSettings.StripGroup.TempThird,
                                                 ColorFirst = color,
                                                 ColorSecond = color,
                                                 ColorThird = color,
                                                 Mode = LedStripGroupMode.TriColorStatic
                                             });
                            continue;
                        }
                    }

                    newParts.Add(new LedStripGroup
                                     {
                                         ColorFirst = color,
                                         Mode = LedStripGroupMode.StaticColor
                                     });
                }

                this.WriteLed(ledIndex, newParts, brightness, generalSettings.LedStripMode);
            }
        }

        /// <summary>
        /// Yields in a fixed order: firmware and bootloader versions under the sensor key; protocol
        /// version, the LED controller entry and per-group colours under the LED key; then
        /// temperatures, fan speeds and voltages under the sensor key. Each value is read from the
        /// device only when the iterator reaches it.
        /// </summary>
        private IEnumerable<DeviceCommunicationData> GetDeviceData(IGroupsService groupsService)
        {
            var factory = new DeviceCommunicationDataFactory(
                this.InstanceKey,
                BarbudaPathTokenParser.Instance);

            yield return factory.CreateData(this.DataReader.ReadFirmwareVersion(), BarbudaSensorType.FirmwareVersion);
            yield return factory.CreateData(this.DataReader.ReadBootloaderVersion(), BarbudaSensorType.BootloaderVersion);

            var ledFactory = new DeviceCommunicationDataFactory(
                this.LedInstanceKey,
                BarbudaPathTokenParser.Instance);
            yield return ledFactory.CreateData((byte)this.protocol, BarbudaSensorType.ProtocolVersion);
            // Zero is sent as the value; the entry only marks that the LED controller is present.
            yield return ledFactory.CreateData(0, BarbudaSensorType.LEDControler);

            foreach (var ledIndex in EnumsUtil.GetAllValuesEnum<BarbudaLedStripIndexType>())
            {
                foreach (var colorContainer in this.GetColorContainerData(groupsService, ledIndex))
                {
                    yield return ledFactory.CreateData(
                        colorContainer.RgbColor.ToByteArray(),
                        BarbudaSensorType.LedColor,
                        colorContainer.LedStripIndex,
                        colorContainer.LedGroupIndex);
                }
            }

            var tempStates = this.DataReader.ReadTempState();

            foreach (var tempIndex in this.GetEnumValues<BarbudaTempIndexType>(4))
            {
                // Only sensors whose state equals the available code are read and reported, out of
                // the first four temperature index values.
                if (tempStates[(int)tempIndex] == BarbudaTempStateCode.TEMP_SENSOR_STATE_AVAILABLE)
                {
                    yield return factory.CreateData(this.DataReader.ReadTempValue(tempIndex), BarbudaSensorType.Temperature, tempIndex);
                }
            }

            var fanStates = this.DataReader.ReadFanState();
            foreach (var fanIndex in this.GetEnumValues<BarbudaFanIndexType>(6))
            {
                if (fanStates[(int)fanIndex] != 0)
                {
                    yield return factory.CreateData(this.DataReader.ReadFanSpeed(fanIndex), BarbudaSensorType.Fan, fanIndex);
                }
            }

            // Unlike temperatures and fans, every voltage index is reported with no state check.
            foreach (var index in EnumsUtil.GetAllValuesEnum<BarbudaVoltageIndexType>())
            {
                yield return factory.CreateData(this.DataReader.ReadVoltageValue(index), BarbudaSensorType.Voltage, index);
            }
        }

        /// <summary>
        /// The payload holds two strip blocks back to back. The shared offset carries the end of
        /// the first block into the parse of the second.
        /// </summary>
        private void HandleLed(byte[] bytes)
        {
            int offset = 0;
            this.ParseData(bytes, BarbudaLedStripIndexType.First, ref offset);
            this.ParseData(bytes, BarbudaLedStripIndexType.Second, ref offset);
            this.DataWriter.WriteLedTriggerAll();
        }

        /// <summary>
        /// Block layout: a mode byte, a brightness byte, a group count byte, then count structures
        /// of Marshal.SizeOf(LedStripGroup) bytes each. Example with count 2 and size S: the groups
        /// start at offset + 3 and the next block starts at offset + 3 + 2S.
        /// </summary>
        private void ParseData(byte[] bytes, BarbudaLedStripIndexType ledStripIndex, ref int offset)
        {
            var size = Marshal.SizeOf(typeof(LedStripGroup));
            var parts = new List<LedStripGroup>();

            var portType = (LedStripMode)bytes[offset];
            var brightness = bytes[offset + 1];
            var count = bytes[offset + 2];
            offset = offset + 3;

            if (portType != LedStripMode.Off)
            {
                for (int i = 0; i < count; i++)
                {
                    var bytesPart = new byte[size];
                    Array.Copy(bytes, i * size + offset, bytesPart, 0, size);
                    var part = bytesPart.ConvertStructFromBytes<LedStripGroup>();
                    parts.Add(part);
                }
            }

            // The offset advances past the group bytes even when the mode is Off and they were not
            // parsed, so the next strip's header is still found at the right place.
            offset = offset + count * size;

            this.WriteLed(ledStripIndex, parts, brightness, portType);
        }

        private void WriteLed(BarbudaLedStripIndexType ledStripIndex, List<LedStripGroup> parts, byte brightness, LedStripMode mode)
        {
            // This is the LED count per group for the port mode; it becomes each group's Length
            // below.
            var supportedChannelCount = mode.GetLedCount();

            // Groups and LEDs are cleared before brightness, port type and Preset mode are set;
            // only then are new groups written.
            this.DataWriter.WriteLedGroupsClear(ledStripIndex);
            this.DataWriter.WriteLedClear(ledStripIndex);

            this.DataWriter.WriteLedBrightness(ledStripIndex, brightness);

            if (this.protocol >= BarbudaAntiguaProtocol.V01WithPortType)
            {
                this.DataWriter.WritePortType(ledStripIndex, mode);
            }

            this.DataWriter.WriteLedMode(ledStripIndex, BarbudaAntiguaLedMode.Preset);

            // Sequential part
            var sequentialParts = parts.Where(p => p.Mode == LedStripGroupMode.SequentialFan).Take(1).ToList();
            // Only the first SequentialFan part is written, as one group spanning the whole strip;
            // the other parts are then not written one by one.
            if (sequentialParts.Any())
            {
                this.WriteSequentialLedGroup(ledStripIndex, parts, sequentialParts[0], supportedChannelCount);
            }
            else
            {
                this.WriteLedGroups(ledStripIndex, parts, supportedChannelCount);
            }
        }

        /// <summary>
        /// Groups are written in GroupId order, each taking one contiguous block of length LEDs.
        /// For example, with length 8 three parts start at indices 0, 8 and 16. The mode is stored
        /// under slots 0, 1, 2 in that write order.
        /// </summary>
        private void WriteLedGroups(BarbudaLedStripIndexType ledStripIndex, List<LedStripGroup> parts, byte length)
        {
            byte index = 0;
            byte writeIndex = 0;

            foreach (var part in parts.OrderBy(p => p.GroupId))
            {
                var command = new BarbudaAntiguaGroupLedCommand(part) { Index = index, Length = length };
                index += length;

                this.DataWriter.WriteLedGroupSet(ledStripIndex, command);

                BarbudaDevice.modes.Add(
                    new LedGroupStateKey(this.LedInstanceKey, (int)ledStripIndex, writeIndex++),
                    command.Mode);
            }
        }

        private void WriteSequentialLedGroup(
            BarbudaLedStripIndexType ledStripIndex,
            List<LedStripGroup> parts,
            LedStripGroup sequentialPart,
            byte length)
        {
            var command = new BarbudaAntiguaGroupLedCommand(sequentialPart)
                              {
                                  Index = 0,
                                  Length = (byte)((parts.Count * length) & 0xFF)
                              };

            this.DataWriter.WriteLedGroupSet(ledStripIndex, command);

            // Only slot 0 is recorded for a sequential write; other slots keep whatever mode was
            // stored before.
            BarbudaDevice.modes.Add(new LedGroupStateKey(this.LedInstanceKey, (int)ledStripIndex, 0), command.Mode);
        }

        private IEnumerable<T> GetEnumValues<T>(int totalCount)
        {
            // Returns the first totalCount values that EnumsUtil yields for T, which caps the fan,
            // temperature and strip slots that get processed.
            return EnumsUtil.GetAllValuesEnum<T>().Take(totalCount);
        }

        private void UpdateExternalTemperatureFan(IGroupsService groupsService, BarbudaFanIndexType enumIndex)
        {
            if (groupsService == null)
            {
                return;
            }

            // The parent device here is a fixed DeviceInstance built from the serial, not
            // InstanceKey; it is also what the parent comparison below checks against.
            var fanId = new SensorInstance
                            {
                                ParentDevice =
                                    new DeviceInstance(
                                    "0c10",
                                    "1b1c",
                                    this.Serial),
                                OriginalName = BarbudaUtils.GetBarbudaSensorName(
                                    BarbudaSensorType.Fan,
                                    enumIndex,
                                    BarbudaTempIndexType.Temp1,
                                    BarbudaVoltageIndexType.Voltage1,
                                    BarbudaLedStripIndexType.First,
                                    BarbudaLedGroupIndexType.Group1)
                            };

            var settings = groupsService.GetGroupSetting(fanId);
            if (settings != null)
            {
                // If the group's temperature source belongs to this same parent device, no
                // external temperature is pushed.
                if (settings.Temp.ParentDevice == fanId.ParentDevice)
                {
                    return;
                }

                var temp = groupsService.GetGroupTemperature(settings.Temp);
                this.DataWriter.WriteFanExternalTemperature(enumIndex, temp);
            }
        }

        private void UpdateExternalTemperatureLed(IGroupsService groupsService, BarbudaLedStripIndexType ledIndex)
        {
            if (groupsService == null)
            {
                return;
            }

            var stripId = new SensorInstance(
                this.LedInstanceKey,
                BarbudaUtils.GetBarbudaSensorName(
                    BarbudaSensorType.LEDControler,
                    BarbudaFanIndexType.Fun1,
                    BarbudaTempIndexType.Temp1,
                    BarbudaVoltageIndexType.Voltage1,
                    ledIndex,
                    BarbudaLedGroupIndexType.Group1));

            var generalSettings = groupsService.Settings.GetLedStripGeneralSettings(stripId, true);
            if (generalSettings != null)
            {
                // i is the zero-based group slot. It is used for the mode store key and the device
                // write, while the group name uses i + 1.
                byte i = 0;
                foreach (var groupIdentifier in generalSettings.StripGroupIdentifiers)
                {
                    var sensorId = new SensorInstance(
                        this.LedInstanceKey,
                        LedStripNamingRule.GetName(
                            BarbudaUtils.GetBarbudaSensorName(
                                BarbudaSensorType.LEDControler,
                                BarbudaFanIndexType.Fun1,
                                BarbudaTempIndexType.Temp1,
                                BarbudaVoltageIndexType.Voltage1,
                                ledIndex,
                                BarbudaLedGroupIndexType.Group1),
                            i + 1),
                        groupIdentifier);

                    var groupSettings = groupsService.Settings.GetLedStripGroupSettings(sensorId, true);
                    if (groupSettings != null)
                    {
                        var part = groupSettings.StripGroup;
                        if (part.Mode == LedStripGroupMode.TriColorStatic)
                        {
                            // The temperature is pushed only when the group has TempId 0xFF and
                            // the stored mode for this slot is TriColorStatic. A slot never
                            // written defaults to Off and is skipped.
                            if (groupSettings.StripGroup.TempId == 0xFF &&
                                modes.Get(new LedGroupStateKey(this.LedInstanceKey, (int)ledIndex, i), LedStripGroupMode.Off) ==
                                LedStripGroupMode.TriColorStatic)
                            {
                                var settings = groupsService.GetGroupSetting(sensorId);
                                if (settings != null)
                                {
                                    var temp = groupsService.GetGroupTemperature(settings.Temp);
                                    this.DataWriter.WriteLedExternalTemperature(ledIndex, i, temp);
                                }
                            }
                        }
                    }

                    // i advances for every identifier, including ones without settings, so slots
                    // stay aligned with identifier positions.
                    i++;
                }
            }
        }

        /// <summary>
        /// Yields one interpolated colour per TriColorStatic group that has a group setting,
        /// computed from that group's current temperature. Groups in other modes, or with no
        /// settings, yield nothing but still use up a slot number.
        /// </summary>
        private IEnumerable<BarbudaLedColorContainer> GetColorContainerData(IGroupsService groupsService, BarbudaLedStripIndexType ledIndex)
        {
            var groupId = new SensorInstance(
                        this.LedInstanceKey,
                        BarbudaUtils.GetBarbudaSensorName(
                            BarbudaSensorType.LEDControler,
                            BarbudaFanIndexType.Fun1,
                            BarbudaTempIndexType.Temp1,
                            BarbudaVoltageIndexType.Voltage1,
                            ledIndex,
                            BarbudaLedGroupIndexType.Group1));
            var generalSettings = groupsService.Settings.GetLedStripGeneralSettings(groupId, true);
            if (generalSettings != null)
            {
                byte i = 0;
                foreach (var groupIdentifier in generalSettings.StripGroupIdentifiers)
                {
                    var sensorId = new SensorInstance(
                        this.LedInstanceKey,
                        LedStripNamingRule.GetName(
                            BarbudaUtils.GetBarbudaSensorName(
                                BarbudaSensorType.LEDControler,
                                BarbudaFanIndexType.Fun1,
                                BarbudaTempIndexType.Temp1,
                                BarbudaVoltageIndexType.Voltage1,
                                ledIndex,
                                BarbudaLedGroupIndexType.Group1),
                            i + 1),
                        groupIdentifier);

                    var groupSettings = groupsService.Settings.GetLedStripGroupSettings(sensorId, true);
                    if (groupSettings != null)
                    {
                        var groupSetting = groupSettings.StripGroup;
                        if (groupSetting.Mode == LedStripGroupMode.TriColorStatic)
                        {
                            var settings = groupsService.GetGroupSetting(sensorId);
                            if (settings != null)
                            {
                                var temp = groupsService.GetGroupTemperature(settings.Temp);
                                // The zero-based slot i is cast directly to the group index type
                                // used in the LED colour data path.
                                yield return new BarbudaLedColorContainer(ledIndex, (BarbudaLedGroupIndexType)i, BarbudaAntiguaLedColorInterpolator.Interpolate(groupSettings.StripGroup, temp));
                            }
                        }
                    }

                    i++;
                }
            }
        }
    }
}
