namespace CyvaVan.Common.DevicesDefinitions.Coolit
{
    /// <summary>
    /// Describes the Coolit water coolers available controller types with names and value types
    /// </summary>
    public enum CoolitControllerType
    {
        /// <summary>
        /// Fan operation mode, (Type int) one of values from enum CoolitFanMode
        /// </summary>
        FanMode = 0,

        /// <summary>
        /// Fan PWM duty (Type int) in percents, actual when fan mode set to CoolitFanMode.FixedPWM
        /// </summary>
        FanPWM,

        /// <summary>
        /// Fan target RPM (Type int), actual when fan mode set to CoolitFanMode.FixedRPM
        /// </summary>
        FanRPM,

        /// <summary>
        /// Temperature for fixed manual fan speed operation mode, actual wehen fan mode set to CoolitFanMode.Custom
        /// </summary>
        FanManualTemperature,

        /// <summary>
        /// Led mode (Type int) one of values from enum CoolitLedMode
        /// </summary>
        LedMode,

        BootLoader,
    }
}
