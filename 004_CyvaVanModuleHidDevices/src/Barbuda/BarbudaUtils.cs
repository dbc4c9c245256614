/*
 * Builds the human-readable label for a Barbuda sensor from its type and the index that applies to
 * that type; callers fill only the index that matters and leave the rest at their defaults. Labels
 * are one-based, and device data sensors get an empty label.
 */
using CyvaVan.Common.DevicesDefinitions.BarbudaAntigua.Barbuda;
using System;

namespace CyvaVan.Module.HidDevices.Barbuda
{
    public static class BarbudaUtils
    {
        public static string GetBarbudaSensorName(BarbudaSensorType sensorType, BarbudaFanIndexType fanIndex, BarbudaTempIndexType tempIndex, BarbudaVoltageIndexType voltageIndex, BarbudaLedStripIndexType ledIndex, BarbudaLedGroupIndexType ledGroupIndex)
        {
            // The group index enum is cast to its byte value so both overloads share one
            // implementation.
            return GetBarbudaSensorName(sensorType, fanIndex, tempIndex, voltageIndex, ledIndex, (byte)ledGroupIndex);
        }

        public static string GetBarbudaSensorName(BarbudaSensorType sensorType, BarbudaFanIndexType fanIndex = BarbudaFanIndexType.Fan1, BarbudaTempIndexType tempIndex = BarbudaTempIndexType.Temp1, BarbudaVoltageIndexType voltageIndex = BarbudaVoltageIndexType.V3_3, BarbudaLedStripIndexType ledIndex = BarbudaLedStripIndexType.First, byte ledGroupIndex = 0)
        {
            string sensorName = string.Empty;

            switch (sensorType)
            {
                case BarbudaSensorType.FirmwareVersion:
                case BarbudaSensorType.BootloaderVersion:
                case BarbudaSensorType.Protocol:
                    return string.Empty; // no labels required for device data sensors
                case BarbudaSensorType.IgnoreDeviceConfig:
                    return string.Empty; // no labels required for device data sensors
                case BarbudaSensorType.Fan:
                    // Labels add one to the enum's numeric value, so an index whose value is 0
                    // becomes "Fan #1".
                    sensorName = $"Fan #{(int)fanIndex + 1}";
                    break;
                case BarbudaSensorType.Temp:
                    sensorName = $"Temp #{(int)tempIndex + 1}";
                    break;
                case BarbudaSensorType.Led:
                    sensorName = $"LED #{(int)ledIndex + 1}";
                    break;
                case BarbudaSensorType.Group:
                    // Combines strip and group, both one-based: strip value 1 with group 2 gives
                    // "Color #2-3".
                    sensorName = $"Color #{(int)ledIndex + 1}-{ledGroupIndex + 1}";
                    break;
                case BarbudaSensorType.Volt:
                    // Only the three named voltages get a label; any other voltage index leaves
                    // the name empty.
                    if (voltageIndex == BarbudaVoltageIndexType.V3_3)
                    {
                        sensorName = "3.3V";
                    }

                    if (voltageIndex == BarbudaVoltageIndexType.V5)
                    {
                        sensorName = "5V";
                    }

                    if (voltageIndex == BarbudaVoltageIndexType.V12)
                    {
                        sensorName = "12V";
                    }
                    break;
                case BarbudaSensorType.DeviceId:
                    // Device ID sensors fall through with the empty name.
                    break;
                default:
                    // Unknown sensor types throw rather than return an empty label.
                    throw new ArgumentOutOfRangeException(nameof(sensorType));
            }

            return sensorName;
        }
    }
}
