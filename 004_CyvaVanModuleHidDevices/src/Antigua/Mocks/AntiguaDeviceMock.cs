/*
 * Simulates an Antigua device for sensor reporting without hardware. It yields a firmware version
 * reading from a mock reader, then an interpolated LED color for each linked LED group on each
 * strip, based on group settings and temperatures from the groups service. Its writer and
 * bootloader mocks call back into the mock enumerator, which can then move this device between the
 * application and bootloader lists. Fan, LED, control and temperature commands do nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CyvaVan.Common.DevicesDefinitions.BarbudaAntigua.Antigua;
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.Shared.Communication;
using CyvaVan.Common.Shared.DataSerialization;
using CyvaVan.Common.Shared.DataSerialization.Antigua;
using CyvaVan.Common.Shared.DevicesData;
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Common.Shared.Settings.Led;
using CyvaVan.Common.Shared.Utils;
using CyvaVan.Module.HidDevices.Antigua.Device;
using CyvaVan.Module.HidDevices.Antigua.Interface;
using CyvaVan.Module.HidDevices.BarbudaAntigua.Led;

namespace CyvaVan.Module.HidDevices.Antigua.Mocks {
    class AntiguaDeviceMock: IAntiguaDevice {
        public IAntiguaDataReader DataReader { get; private set; }
        public IAntiguaDataWriter DataWriter { get; private set; }
        public string Serial { get; private set; }
        /// <summary>
        /// A new DeviceInstance is built on every read, from fixed identifiers and the current
        /// Serial.
        /// </summary>
        public DeviceInstance DeviceInstance { get { return new DeviceInstance("0c0b", "1b1c", Serial); } }
        public AntiguaBootloaderMock Bootloader { get; private set; }

        public AntiguaDeviceMock(string serial, bool isIncludeDeviation, AntiguaDevicesEnumeratorMock enumerator) {
            Serial = serial;
            DataReader = new AntiguaDataReaderMock();
            // The callbacks capture this instance, so the enumerator knows which mock entered the
            // bootloader or finished updating.
            DataWriter = new AntiguaDataWriterMock(() => enumerator.OnEnterBootloader(this));
            Bootloader = new AntiguaBootloaderMock(serial, () => enumerator.OnBootloadFinished(this));
        }

        public Task Accept(ISensorVisitor visitor, IGroupsService groupsService) {
            // ToArray forces the lazy GetDeviceData iterator, so every settings and temperature
            // lookup runs here, before the visitor receives the whole batch. The returned task is
            // already complete.
            visitor.Visit(GetDeviceData(groupsService).ToArray());
            return CompletedTask.Empty;
        }

        public void SetAllFans100Percents() { }

        public void SetAllLeds(CyvaVan.Common.Shared.Settings.CachedSettings.IReadableSettings settings, RgbColor color) { }

        public void Dispose() { }

        public void ProcessControlData(DeviceCommunicationData data) { }

        public void UpdateExternalTemperature(IGroupsService groupsService) { }

        private IEnumerable<DeviceCommunicationData> GetDeviceData(IGroupsService groupsService) {
            var dataFactory = new DeviceCommunicationDataFactory(
                new DeviceInstance(AntiguaDeviceDefinition.DistinguishInfo, Serial), AntiguaPathTokenParser.Instance);

            // The version entry always comes first, ahead of any LED color entries.
            yield return dataFactory.CreateData(DataReader.ReadFirmwareVersion(), AntiguaSensorType.Version);

            // Strips are walked in enum value order; within a strip, groups follow the order of
            // the strip's group identifiers.
            foreach (var ledStripeIndex in EnumsUtil.GetAllValuesEnum<AntiguaLedStripIndexType>()) {
                foreach (var colorData in GetColorContainerData(groupsService, ledStripeIndex)) {
                    // The interpolated color is reported under the LedColor sensor type, not Led.
                    yield return dataFactory.CreateData(colorData.RgbColor.ToByteArray(), AntiguaSensorType.LedColor,
                        colorData.LedStripIndex, colorData.LedGroupIndex);
                }
            }
        }

        private IEnumerable<T> GetEnumValues<T>(int totalCount) {
            return EnumsUtil.GetAllValuesEnum<T>().Take(totalCount);
        }
        
        private IEnumerable<AntiguaLedColorContainer> GetColorContainerData(IGroupsService groupsService, AntiguaLedStripIndexType ledIndex) {
            var deviceInstance = new DeviceInstance(AntiguaDeviceDefinition.DistinguishInfo, Serial);
            var ledSensorInstance = new SensorInstance(deviceInstance, AntiguaUtils.GetAntiguaSensorName(AntiguaSensorType.Led, ledIndex, 0));
            // Strip-wide settings are looked up under the strip's Led sensor name with group 0; a
            // strip with no settings yields no colors.
            var stripGeneralSettings = groupsService.Settings.GetLedStripGeneralSettings(ledSensorInstance, true);
            if (stripGeneralSettings != null) {
                byte ledGroupIndex = 0;
                foreach (var groupIdentifier in stripGeneralSettings.StripGroupIdentifiers) {
                    // The settings name uses the 1-based group number, while the container below
                    // carries the 0-based index: the first identifier is named with 1 and reported
                    // as group 0.
                    var stripGroupName = LedStripNamingRule.GetName(AntiguaUtils.GetAntiguaSensorName(AntiguaSensorType.Led, ledIndex, 0), ledGroupIndex + 1);
                    var stripGroupSettings = new SensorInstance(deviceInstance, stripGroupName, groupIdentifier);
                    var stripGroup = groupsService.Settings.GetLedStripGroupSettings(stripGroupSettings, true);
                    // Only groups in Link mode that also have a current group setting yield a
                    // color, interpolated from that setting's average temperature.
                    if (stripGroup != null && stripGroup.StripGroup.Mode == LedStripGroupMode.Link) {
                        var currentGroupSetting = groupsService.GetGroupSetting(stripGroupSettings);
                        if (currentGroupSetting != null) {
                            var averageTemperature = groupsService.GetGroupTemperature(currentGroupSetting.Temp);
                            yield return new AntiguaLedColorContainer(ledIndex, (AntiguaLedGroupIndexType) ledGroupIndex,
                                BarbudaAntiguaLedColorInterpolator.Interpolate(stripGroup.StripGroup, averageTemperature));
                        }
                    }
                    // The index advances for every identifier, skipped or not, so reported indexes
                    // match identifier positions.
                    ledGroupIndex++;
                }
            }
        }
    }
}
