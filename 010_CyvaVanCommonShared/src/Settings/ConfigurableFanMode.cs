/*
 * Fan control modes numbered 0x00 to 0x08, with shorter alias names that share those values.
 */
namespace CyvaVan.Common.Shared.Settings
{
    public enum ConfigurableFanMode
    {
        FanModeDefault = 0x00,
        FanModeQuiet = 0x01,
        FanModeBalanced = 0x02,
        FanModePerformance = 0x03,
        FanModeCustom = 0x04,
        FanModeFixed = 0x05,
        FanModeMax = 0x06,
        FanModeFixedRpm = 0x07,
        FanModeZeroRpm = 0x08,
        /// <summary>
        /// Aliases share values, so ToString on such a value may yield either name; MaxSpeed equals
        /// FanModeMax (6) and Automatic equals FanModeDefault (0).
        /// </summary>
        Default = FanModeDefault,
        Quiet = FanModeQuiet,
        Balanced = FanModeBalanced,
        Performance = FanModePerformance,
        Custom = FanModeCustom,
        Fixed = FanModeFixed,
        Max = FanModeMax,
        FixedRpm = FanModeFixedRpm,
        MaxSpeed = FanModeMax,
        Automatic = FanModeDefault,
    }
}
