/*
 * Builds the display and settings name of a pro device sensor from its type and whichever index
 * fits that type; the other index arguments are ignored.
 */
using CyvaVan.Common.DevicesDefinitions.ProDevices.Enums;

namespace CyvaVan.Common.DevicesDefinitions.ProDevices
{
    public static class ProDeviceUtils
    {
        /// <summary>
        /// The sensor's name as the settings key it: numbers count from one ("Fan #2", "LED #1",
        /// "Color #1-3"); device data such as versions has no name.
        /// </summary>
        public static string GetSensorName(ProDeviceSensorType sensorType, ProDeviceFanIndexType fanIndex, ProDeviceTempIndexType tempIndex, ProDeviceVoltageIndexType voltageIndex, ProDeviceLedStripIndexType ledStripIndex, int ledGroupIndex)
        {
            switch (sensorType)
            {
                case ProDeviceSensorType.FanPower:
                case ProDeviceSensorType.FanSpeed:
                case ProDeviceSensorType.FansState:
                case ProDeviceSensorType.FanCurrent:
                    // The four fan sensor types produce the same name for a given fan, so one
                    // fan's power, speed, state and current sensors all share a name.
                    return $"Fan #{(int)fanIndex + 1}";
                case ProDeviceSensorType.Temperature:
                    // Temperature index 3 gives "Temp #4".
                    return $"Temp #{(int)tempIndex + 1}";
                case ProDeviceSensorType.Voltage:
                    // Only the three known rails get a name; any other voltage index yields an
                    // empty string, as the unnamed types do.
                    return voltageIndex == ProDeviceVoltageIndexType.Voltage12V ? "12V" : voltageIndex == ProDeviceVoltageIndexType.Voltage5V ? "5V" : voltageIndex == ProDeviceVoltageIndexType.Voltage3V ? "3.3V" : string.Empty;
                case ProDeviceSensorType.LedStrip:
                    return $"LED #{(int)ledStripIndex + 1}";
                case ProDeviceSensorType.LedColor:
                    // Strip index 2 with group index 0 gives "Color #3-1".
                    return $"Color #{(int)ledStripIndex + 1}-{ledGroupIndex + 1}";
                default:
                    return string.Empty;
            }
        }
    }
}
