namespace CyvaVan.Common.DevicesDefinitions.Coolit
{
    /// <summary>
    /// Describes fan operation modes fore Coolit water coolers
    /// </summary>
    public enum CoolitFanMode
    {
        /// <summary>
        /// Fixed PWM in percents operation mode
        /// </summary>
        FixedPWM = 0x02,

        /// <summary>
        /// Fixed target RPM operation mode
        /// </summary>
        FixedRPM = 0x04,

        /// <summary>
        /// Default operation mode when fan operates according water cooler and device internal algoritms
        /// </summary>
        Default = 0x06,

        /// <summary>
        /// Quiet operation mode when fan speed is smaller and cooling capacity is not high enough
        /// </summary>
        Quiet = 0x08,

        /// <summary>
        /// Default operation mode when device reach maximum fan speed earlier   
        /// </summary>
        Balanced = 0x0A,

        /// <summary>
        /// Performance operation mode when fan reaches maximum speed later and produces more noise. Maximum sooling capacity
        /// </summary>
        Performance = 0x0C,

        /// <summary>
        /// Custom operation mode when fan speed depend from value of external selected type temperature.
        /// Actvie when FanManualTemperature not supported  
        /// </summary>
        Custom = 0x0E,

        /// <summary>
        /// Free space value!
        /// </summary>
        FanModeMax,

        QUIET = Quiet,

        MAX = FanModeMax
    }
}
