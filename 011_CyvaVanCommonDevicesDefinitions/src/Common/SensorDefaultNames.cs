using System;

namespace CyvaVan.Common.DevicesDefinitions.Common
{
    /// <summary>
    /// The sensors from different devices
    /// </summary>
    public static class SensorDefaultNames
    {
        /// <summary>
        /// Defines string for FanSpeed sensor.
        /// </summary>
        public const String FanSpeed = "Fan";

        /// <summary>
        /// Defines string for Pump sensor.
        /// </summary>
        public const String Pump = "Pump";

        /// <summary>
        /// Defines string for Temperature sensor.
        /// </summary>
        public const String Temperature = "Temp";

        /// <summary>
        /// Defines string for Volt sensor.
        /// </summary>
        public const String Voltage = "Volt";

        /// <summary>
        /// Defines string for Current sensor.
        /// </summary>
        public const String Current = "Cur";

        /// <summary>
        /// Defines string for Power sensor.
        /// </summary>
        public const String Power = "Pow";

        /// <summary>
        /// Defines string for Load sensor.
        /// </summary>
        public const String Load = "Load";

        /// <summary>
        /// Defines string for Led sensor.
        /// </summary>
        public const String Led = "LED";

        /// <summary>
        /// Defines string for RmPsu 12V sensor.
        /// </summary>
        public const String RmPsuCurrent = "12V";

        /// <summary>
        /// Defines string for Pro Device Voltage 3V sensor.
        /// </summary>
        public const String ProDeviceVoltage3v = "3.3V";

        /// <summary>
        /// Defines string for Pro Device Voltage 3V sensor.
        /// </summary>
        public const String ProDeviceVoltage5v = "5V";

        /// <summary>
        /// Defines string for Pro Device Voltage 12V sensor.
        /// </summary>
        public const String ProDeviceVoltage12v = "12V";

        /// <summary>
        /// Defines string for Color sensor.
        /// </summary>
        public const String Color = "Color";

        /// <summary>
        /// Defines string for Dimm sensor.
        /// </summary>
        public const String Dimm = "DIMM";

        /// <summary>
        /// Defines string for Airflow Rgb sensor.
        /// </summary>
        public const String Airflow = "Airflow RGB";

        /// <summary>
        /// Defines string for Chassis Rgb sensor.
        /// </summary>
        public const String Chassis = "Chassis RGB";
    }
}
