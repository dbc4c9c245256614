using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.Shared.Settings.CachedSettings;
using CyvaVan.Common.Shared.Settings.Led;

namespace CyvaVan.Common.Shared.Settings
{
    /// <summary>
    /// The LED strip lookups with the reread flag of ISettingsShared: true reloads the cache from
    /// the store first.
    /// </summary>
    public static class ReadableSettingsRereadExt
    {
        public static LedStripGeneralSettings GetLedStripGeneralSettings(this IReadableSettings settings, SensorInstance sensor, bool reread)
        {
            if (reread)
            {
                settings.Update();
            }

            return settings.GetLedStripGeneralSettings(sensor);
        }

        public static LedStripGroupSettings GetLedStripGroupSettings(this IReadableSettings settings, SensorInstance sensor, bool reread)
        {
            if (reread)
            {
                settings.Update();
            }

            return settings.GetLedStripGroupSettings(sensor);
        }
    }
}
