namespace CyvaVan.Common.DevicesDefinitions.ValvoNia
{
    /// <summary>
    /// Describes Asetek device sensor types
    /// </summary>
    public enum ValvoNiaSensorType
    {
        /// <summary>
        /// Device name, method for this sensor returns string
        /// </summary>
        DeviceName = 0,

        /// <summary>
        /// Temperature, methond for this sensor returns double
        /// </summary>
        Temperature,

        /// <summary>
        /// Fan speed in RPM, method for this sensor returns int
        /// </summary>
        FanRpm,

        /// <summary>
        /// Pump speed in RPM, method for this sensor returns int
        /// </summary>
        PumpRpm,

        /// <summary>
        /// Firmware version, method for this sensor returns Version class instance
        /// </summary>
        FirmwareVersion,

        /// <summary>
        /// Led color, method for this sensor returns device specific structure with bytes for device leds colors
        /// </summary>
        LedColor,

        Temp1 = Temperature,

        Fan = FanRpm,

        FanSpeed = FanRpm,

        Pump = PumpRpm,

        PumpSpeed = PumpRpm,

        Version = FirmwareVersion,

        StateLed = LedColor,
    }
}
