/*
 * Turns fan and LED settings into the payloads sent to Barbuda devices. Fan settings become a
 * DeviceCommunicationData addressed through BarbudaPathTokenParser. Fixed modes carry one
 * serialized number, while curve modes pick a set-point table and convert it to
 * BarbudaFanSpeedTempPresetData before serializing it. LED settings become a raw byte array: a
 * three-byte header followed by each group's marshalled struct. Fan indexes come from the number
 * after '#' in the sensor's original name, made zero-based.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Collections.Generic;

using NLog;

using CyvaVan.Common.DevicesDefinitions.ValvoNia;
using CyvaVan.Common.DevicesDefinitions.BarbudaAntigua.Barbuda;

using CyvaVan.Common.Shared.Settings;
using CyvaVan.Common.Shared.Settings.Led;
using CyvaVan.Common.Shared.DataSerialization;
using CyvaVan.Common.Shared.DataSerialization.Barbuda;

using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.DevicesDefinitions.BarbudaAntigua;

namespace CyvaVan.Common.Shared.DevicesData
{
    public static class BarbudaAntiguaCommunicationDataHelper
    {
        /// <summary>
        /// The token is the fan index plus a controller type. tempIndex is added only for curve
        /// modes, where it selects the temperature sensor driving the profile; fixed modes ignore
        /// it.
        /// </summary>
        public static DeviceCommunicationData CreateFanCommunicationDataFromSettings(ConfigurableFanSetting settings, BarbudaTempIndexType tempIndex)
        {
            var deviceInstance = settings.Sensor.ParentDevice;
            var fanIndex = GetFanIndex(settings.Sensor);

            switch (settings.FanMode)
            {
                case ConfigurableFanMode.FanModeFixed:
                    return new DeviceCommunicationData(deviceInstance,
                                                       BarbudaPathTokenParser.Instance.CreateToken(fanIndex, BarbudaControllerType.FixedDutyType),
                                                       ByteDataSerializer.ConvertToBytes(settings.Percentage));
                case ConfigurableFanMode.FanModeFixedRpm:
                    return new DeviceCommunicationData(deviceInstance,
                                                       BarbudaPathTokenParser.Instance.CreateToken(fanIndex, BarbudaControllerType.FixedSpeedType),
                                                       ByteDataSerializer.ConvertToBytes(settings.Speed));
                // Max is sent as a fixed duty of 100, using the same controller type as
                // FanModeFixed.
                case ConfigurableFanMode.FanModeMax:
                    return new DeviceCommunicationData(deviceInstance,
                                                       BarbudaPathTokenParser.Instance.CreateToken(fanIndex, BarbudaControllerType.FixedDutyType),
                                                       ByteDataSerializer.ConvertToBytes(100));
                // Every other mode, such as Default, Quiet, Balanced, Performance or Custom, goes
                // through GetBarbudaPoints, which throws for a mode that has no point set.
                default:
                    var barbudaPresetData = PointsToBarbudaPresetData(GetBarbudaPoints(settings.FanMode, settings.CustomModeSettings));
                    var bytes = ByteDataSerializer.ConvertToBytes(barbudaPresetData);
                    return new DeviceCommunicationData(deviceInstance,
                                                       BarbudaPathTokenParser.Instance.CreateToken(fanIndex, tempIndex, BarbudaControllerType.DynamicProfileType),
                                                       bytes);
            }
        }

        public static byte[] CreateLedCommunicationDataFromSettings(LedStripGeneralSettings generalSettings, List<LedStripGroupSettings> ledStripSettings)
        {
            var structSize = Marshal.SizeOf(typeof(LedStripGroup));
            // When the mode is Off, no groups are sent even if ledStripSettings has entries. For
            // example, Off gives a 3-byte array, while two groups with a struct size of S give 3 +
            // 2S bytes.
            var groupsCount = generalSettings.LedStripMode == LedStripMode.Off ? 0 : ledStripSettings.Count;
            const int dataHeaderLength = 3; //ledMode + brightness + stripCount
            var dataSize = groupsCount * structSize + dataHeaderLength;
            var ledCommunicationData = new byte[dataSize];

            var charIndex = 0;
            ledCommunicationData[0] = (byte)generalSettings.LedStripMode;
            ledCommunicationData[1] = generalSettings.Brightness;
            // The count is stored as a single byte, so it only holds values up to 255.
            ledCommunicationData[2] = (byte)groupsCount;
            charIndex += dataHeaderLength;

            if (groupsCount > 0)
            {
                foreach (var stripSetting in ledStripSettings)
                {
                    var bytes = ByteDataSerializer.ConvertStructToBytes(stripSetting.StripGroup);
                    // Copies exactly structSize bytes per group, so group n starts at offset 3 + n
                    // * structSize.
                    Array.Copy(bytes, 0, ledCommunicationData, charIndex, structSize);
                    charIndex += structSize;
                }
            }

            return ledCommunicationData;
        }

        public static BarbudaFanSpeedTempPresetData PointsToBarbudaPresetData(CoolerFanProfile.SetPoints pts)
        {
            // Each temperature is cast to int; the fan values are copied into a new array.
            return new BarbudaFanSpeedTempPresetData(pts.Temp.Select(t => (int)t).ToArray(), pts.Fan.Select(p => p).ToArray());
        }

        public static BarbudaFanIndexType GetFanIndex(SensorInstance fan)
        {
            return (BarbudaFanIndexType)(byte)GetIndexFromName(fan.OriginalName);
        }

        public static int GetIndexFromName(string name)
        {
            // For "Fan #1" the text after '#' is "1", which gives index 0. Without a '#', IndexOf
            // returns -1, so the whole name is parsed; Int32.Parse throws if that is not a number.
            var hashIndex = name.IndexOf('#');
            return Int32.Parse(name.Substring(hashIndex + 1)) - 1;
        }

        private static CoolerFanProfile.SetPoints GetBarbudaPoints(ConfigurableFanMode fanMode, CoolerCustomModeSettings customModeSettings)
        {
            switch (fanMode)
            {
                case ConfigurableFanMode.FanModeBalanced:
                    return BarbudaCoolerPoints.Balanced;
                case ConfigurableFanMode.FanModePerformance:
                    return BarbudaCoolerPoints.Performance;
                case ConfigurableFanMode.FanModeCustom:
                    return customModeSettings.ToSetPoints();
                // Default shares the Quiet point set.
                case ConfigurableFanMode.FanModeDefault:
                case ConfigurableFanMode.FanModeQuiet:
                    return BarbudaCoolerPoints.Quiet;
                // Fixed, FixedRpm and Max never reach here from
                // CreateFanCommunicationDataFromSettings, because they are handled before this
                // call.
                default:
                    throw new InvalidEnumArgumentException("FanMode without point set");
            }
        }

    }
}
