using CyvaVan.Common.Shared.Utils;

namespace CyvaVan.Common.Shared.Settings
{
    public static class ConfigurableFanModeHelper
    {
        /// <summary>
        /// The built-in profiles pick the fan curve of the same name; power supply fans have no
        /// such curves, and custom profiles keep the given mode.
        /// </summary>
        public static ConfigurableFanMode GetFanMode(FanPumpType fanPumpType, ProfileSettings profile, ConfigurableFanMode defaultMode)
        {
            if (profile == null || fanPumpType == FanPumpType.PsuFan)
            {
                return defaultMode;
            }

            switch (profile.Type == ProfileType.Custom ? profile.BaseType : profile.Type)
            {
                case ProfileType.Quiet:
                    return ConfigurableFanMode.FanModeQuiet;
                case ProfileType.Balanced:
                    return ConfigurableFanMode.FanModeBalanced;
                case ProfileType.Performance:
                    return ConfigurableFanMode.FanModePerformance;
                default:
                    return defaultMode;
            }
        }
    }
}
