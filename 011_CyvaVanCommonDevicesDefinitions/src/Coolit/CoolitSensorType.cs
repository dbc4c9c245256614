namespace CyvaVan.Common.DevicesDefinitions.Coolit
{
    /// <summary>
    /// Describes Coolit water coolers internal sensor types
    /// </summary>
    public enum CoolitSensorType
    {
        /// <summary>
        /// Fan RPM obtainer
        /// </summary>
        FanRpm = 0,

        /// <summary>
        /// Pump RPM obtainer
        /// </summary>
        PumpRpm = 1,

        /// <summary>
        /// Internal temperature obtainer
        /// </summary>
        Temperature = 2,

        /// <summary>
        /// Led type obtainer
        /// </summary>
        Led = 3,

        /// <summary>
        /// Name of device obtainer
        /// </summary>
        DeviceName = 4,

        /// <summary>
        /// Firmware version obtainer
        /// </summary>
        FirmwareVersion = 5,

        /// <summary>
        /// Led color obtainer
        /// </summary>
        LedColor = 6,

        BootProgress = 7,

        Present = 8,

        PwmChipAddress = 9,

        PwmPort = 10,

        Vendor = 11,

        Fan = FanRpm,

        Speed = FanRpm,

        Pump = PumpRpm,

        LED = Led,
    }
}
