/*
 * Holds two pairs of conversions, one for Zalvivo units and one for other power supply units. In
 * each pair, the native mode says whether the fan runs by hand, and the fan-mode value names the
 * chosen behaviour.
 */
using CyvaVan.Common.DevicesDefinitions.PowerSupplyUnit;
using CyvaVan.Common.DevicesDefinitions.Zalvivo;

namespace CyvaVan.Common.Shared.Settings
{
    /// <summary>
    /// Maps the fan modes the user picks onto the modes of the power supply fans: fixed and full
    /// speed run the fan by hand, every curve mode leaves it to the unit.
    /// </summary>
    public static class ConfigurableFanModeExtensions
    {
        public static ZalvivoNativeFanModeType ConvertToZalvivoNativeFanMode(this ConfigurableFanMode mode)
        {
            return IsManual(mode) ? ZalvivoNativeFanModeType.Manual : ZalvivoNativeFanModeType.Normal;
        }

        public static ZalvivoFanModeType ConvertToZalvivoFanMode(this ConfigurableFanMode mode)
        {
            // This is a plain cast of the power supply value, so it relies on the two enums
            // sharing numbers. For example, FanModeMax becomes PowerSupplyUnitFanModeType.Max,
            // then the Zalvivo value with the same number.
            return (ZalvivoFanModeType)ConvertToPowerSupplyUnitFanMode(mode);
        }

        public static PowerSupplyUnitNativeFanModeType ConvertToPowerSupplyUnitNativeFanMode(this ConfigurableFanMode mode)
        {
            return IsManual(mode) ? PowerSupplyUnitNativeFanModeType.Manual : PowerSupplyUnitNativeFanModeType.Normal;
        }

        public static PowerSupplyUnitFanModeType ConvertToPowerSupplyUnitFanMode(this ConfigurableFanMode mode)
        {
            // Only fixed, max and custom carry over. Quiet, Balanced, Performance and any other
            // mode become Default.
            switch (mode)
            {
                case ConfigurableFanMode.FanModeFixed:
                    return PowerSupplyUnitFanModeType.Fixed;
                case ConfigurableFanMode.FanModeMax:
                    return PowerSupplyUnitFanModeType.Max;
                case ConfigurableFanMode.FanModeCustom:
                    return PowerSupplyUnitFanModeType.Custom;
                default:
                    return PowerSupplyUnitFanModeType.Default;
            }
        }

        /// <summary>
        /// Custom is not manual here, so a custom curve gets the native mode Normal and the fan
        /// mode Custom.
        /// </summary>
        private static bool IsManual(ConfigurableFanMode mode)
        {
            return mode == ConfigurableFanMode.FanModeFixed || mode == ConfigurableFanMode.FanModeMax;
        }
    }
}
