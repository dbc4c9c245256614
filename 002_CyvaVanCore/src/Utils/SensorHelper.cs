using System;
using CyvaVan.Core.Services;
using CyvaVan.Core.ViewModels;
using CyvaVan.Core.ViewModels.Sensors;

namespace CyvaVan.Core.Utils
{
    /// <summary>
    /// Texts the views show for sensors and their settings.
    /// </summary>
    public static class SensorHelper
    {
        /// <summary>
        /// The localized text of an enum value, under the key "&lt;enum type&gt;.&lt;value&gt;".
        /// </summary>
        public static string ToString<TEnum>(TEnum value, IStringProvider stringProvider) where TEnum : Enum
        {
            return stringProvider.GetString(typeof(TEnum).Name + "." + value);
        }

        /// <summary>
        /// The sensor's name, after its device's name when asked for.
        /// </summary>
        public static string GetTitle(ISensorViewModel sensor, bool withDevice = true)
        {
            var device = (sensor as IParentDeviceViewModel)?.ParentDevice;
            string prefix = device?.DeviceNameForSensorPrefix ?? device?.DeviceName;
            return withDevice && !string.IsNullOrEmpty(prefix) ? prefix + " " + sensor.Name : sensor.Name;
        }

        /// <summary>
        /// Format 0 is the title alone; any other adds the unit.
        /// </summary>
        public static string GetTitle(string title, int formatType, string unit)
        {
            return formatType == 0 || string.IsNullOrEmpty(unit) ? title : $"{title} ({unit})";
        }

        /// <summary>
        /// A device's title with its number among devices of its kind; number 0 shows none.
        /// </summary>
        public static string GetDeviceTitle(string deviceType, int deviceId)
        {
            return deviceId > 0 ? $"{deviceType} #{deviceId}" : deviceType;
        }
    }
}
