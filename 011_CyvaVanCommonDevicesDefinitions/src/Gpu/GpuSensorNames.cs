using System;

namespace CyvaVan.Common.DevicesDefinitions.Gpu
{
    /// <summary>
    /// These names equal SensorDefaultNames.Temperature and SensorDefaultNames.FanSpeed, which also
    /// have the values "Temp" and "Fan".
    /// </summary>
    public static class GpuSensorNames
    {
        /// <summary>
        /// Defines string for Temperature sensor.
        /// </summary>
        public const String Temperature = "Temp";

        /// <summary>
        /// Defines string for Fan sensor.
        /// </summary>
        public const String Fan = "Fan";
    }
}
