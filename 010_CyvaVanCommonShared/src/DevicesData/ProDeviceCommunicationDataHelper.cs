using System.Collections.Generic;
using System.Linq;
using CyvaVan.Common.DevicesDefinitions;
using CyvaVan.Common.DevicesDefinitions.BarbudaAntigua.Barbuda;
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.DevicesDefinitions.ProDevices;
using CyvaVan.Common.DevicesDefinitions.ProDevices.Enums;
using CyvaVan.Common.Shared.DataSerialization.Barbuda;
using CyvaVan.Common.Shared.DataSerialization.ProDevices;
using CyvaVan.Common.Shared.Settings.CachedSettings;
using CyvaVan.Common.Shared.Settings.Led;

namespace CyvaVan.Common.Shared.DevicesData
{
    /// <summary>
    /// The lighting of one channel of a Pro protocol device.
    /// </summary>
    public static class ProDeviceCommunicationDataHelper
    {
        /// <summary>
        /// The channel's data with the crystal's shroud (io) and logo before its groups, in the
        /// layout of BarbudaAntiguaCommunicationDataHelper.CreateLedCommunicationDataFromSettings.
        /// </summary>
        public static byte[] CreateCrystalLedCommunicationDataFromSettings(LedStripGeneralSettings settings, List<LedStripGroup> groups, LedStripGroup io, LedStripGroup logo)
        {
            List<LedStripGroupSettings> all = new[] { io, logo }.Concat(groups).Select(g => new LedStripGroupSettings { Sensor = settings.Sensor, StripGroup = g }).ToList();
            return BarbudaAntiguaCommunicationDataHelper.CreateLedCommunicationDataFromSettings(settings, all);
        }

        /// <summary>
        /// The saved lighting of both channels, each channel's data after the other's as the
        /// client sends it; the device becomes its LED part where it has one ("0c10led").
        /// </summary>
        public static DeviceCommunicationData CreateInitLedCommunicationDataFromSettings(ref DeviceInstance device, IReadableSettings settings)
        {
            return CreateInitData(ref device, settings, false);
        }

        public static DeviceCommunicationData CreateInitJotunLedCommunicationDataFromSettings(ref DeviceInstance device, IReadableSettings settings)
        {
            return CreateInitData(ref device, settings, true);
        }

        public static DeviceCommunicationData CreateInitCrystalLedCommunicationDataFromSettings(ref DeviceInstance device, IReadableSettings settings)
        {
            return CreateInitData(ref device, settings, true);
        }

        public static DeviceCommunicationData CreateInitRevenantLedCommunicationDataFromSettings(ref DeviceInstance device, IReadableSettings settings)
        {
            return CreateInitData(ref device, settings, true);
        }

        /// <summary>
        /// A channel's groups are "LED #n-i" with the identifiers its settings list; with front
        /// groups, the first channel's two front groups (identifiers "1" and "2") go before them.
        /// </summary>
        private static DeviceCommunicationData CreateInitData(ref DeviceInstance device, IReadableSettings settings, bool withFrontGroups)
        {
            var led = new DeviceDistinguishInfo(device.DeviceTypeInfo.Pid + "led", device.DeviceTypeInfo.Vid);
            if (DeviceNameRegistry.GetDeviceName(led) != null)
            {
                device = new DeviceInstance(led, device.SerialNumber, device.Index);
            }

            var data = new List<byte>();
            foreach (var strip in new[] { ProDeviceLedStripIndexType.Index0, ProDeviceLedStripIndexType.Index1 })
            {
                string name = ProDeviceUtils.GetSensorName(ProDeviceSensorType.LedStrip, ProDeviceFanIndexType.FAN0, ProDeviceTempIndexType.TEMP0, ProDeviceVoltageIndexType.UNKNOWN, strip, 0);
                var stripSensor = new SensorInstance(device, name);
                var general = settings.GetLedStripGeneralSettings(stripSensor) ?? LedStripGeneralSettings.CreateDefault(stripSensor, (int)strip);
                var groups = new List<LedStripGroupSettings>();
                for (int i = 0; i < general.StripGroupIdentifiers.Count; i++)
                {
                    var groupSensor = new SensorInstance(device, LedStripNamingRule.GetName(name, i + 1), general.StripGroupIdentifiers[i]);
                    groups.Add(settings.GetLedStripGroupSettings(groupSensor) ?? new LedStripGroupSettings(groupSensor));
                }

                if (withFrontGroups && strip == ProDeviceLedStripIndexType.Index0)
                {
                    var io = new SensorInstance(device, "Front", "1");
                    var logo = new SensorInstance(device, "Front", "2");
                    data.AddRange(CreateCrystalLedCommunicationDataFromSettings(general, groups.Select(g => g.StripGroup).ToList(),
                        (settings.GetLedStripGroupSettings(io) ?? new LedStripGroupSettings(io)).StripGroup, (settings.GetLedStripGroupSettings(logo) ?? new LedStripGroupSettings(logo)).StripGroup));
                }
                else
                {
                    data.AddRange(BarbudaAntiguaCommunicationDataHelper.CreateLedCommunicationDataFromSettings(general, groups));
                }
            }

            // A Barbuda unit reads the request in its own family's tokens.
            var token = BarbudaFamilyDefinition.IsMember(device.DeviceTypeInfo) ? BarbudaPathTokenParser.Instance.CreateToken(BarbudaControllerType.Led) : ProDevicePathTokenParser.Instance.CreateToken(ProDeviceControllerType.Led);
            return new DeviceCommunicationData(device, token, data.ToArray());
        }
    }
}
