/*
 * Read-only view of cached settings: the current profile, profile lookup by guid string, and
 * per-sensor getters that return typed settings for coolers, LEDs, fans, temperatures,
 * notifications and groups. It extends IContainsDebugLoggingSettings, so every implementer also
 * exposes DebugLogging. Update is the only member that takes no key and returns nothing.
 */
using System.Collections.Generic;
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.Shared.Settings.Led;

namespace CyvaVan.Common.Shared.Settings.CachedSettings
{
    public interface IReadableSettings : IContainsDebugLoggingSettings
    {
        void Update();

        string CurrentProfile { get; }

        /// <summary>
        /// Profiles are looked up by a guid string, while the getters below take sensor instances.
        /// </summary>
        ProfileSettings GetProfileSetting(string guid);
        List<ProfileSettings> GetProfiles();

        LiquidCoolerSettings GetLiquidCooler(SensorInstance sensor);
        CoolitLedSettings GetCoolitLedSettings(SensorInstance sensor);

        LedStripGeneralSettings GetLedStripGeneralSettings(SensorInstance sensor);
        LedStripGroupSettings GetLedStripGroupSettings(SensorInstance sensor);

        ConfigurableFanSetting GetFanSettings(SensorInstance sensor);
        CoolitTempSettings GetTempSettings(SensorInstance sensor);

        /// <summary>
        /// Unlike the other getters, this one is keyed by a PSUOCPPageInstance rather than a
        /// SensorInstance.
        /// </summary>
        PSUOCPSettings GetOCPSettings(PSUOCPPageInstance instance);

        SensorNotificationData GetNotificationSettings(SensorInstance instance);
        GroupSetting GetGroupSetting(SensorInstance instance);

        AsetekProLedColorSensorSettings GetAsetekProLedColorSensorSettings(SensorInstance sensor);

        DramLedSyncSetSettings GetDramLedSyncSetSettings(SensorInstance sensor);

        DramLedRgbSyncSetSettings GetDramLedRgbSyncSetSettings(SensorInstance sensor);

        ProDeviceFanDetectionTypeSettings GetProDeviceFanDetectionTypeSettings(SensorInstance sensor);

        DramRgbProLedStripExtraSettings GetDramRgbProLedStripExtraSettings(SensorInstance sensor);
    }
}
