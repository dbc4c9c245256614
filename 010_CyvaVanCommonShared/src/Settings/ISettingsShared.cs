/*
 * Declares the settings contract that callers use to read and save per-device configuration,
 * grouped into named profiles. Most getters take a SensorInstance to pick the device, and each
 * settings type has a save method that takes a single object. Several types also have a
 * profile-level save that takes a list and a profile string. Only the contract is declared here,
 * so the storage, lookup and caching behaviour depend on whichever class implements it.
 */
using System.Collections.Generic;
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.Shared.Settings.Led;

namespace CyvaVan.Common.Shared.Settings
{
    public interface ISettingsShared
    {
        /// <summary>
        /// Has only a getter, so the active profile cannot be changed through this interface.
        /// </summary>
        string CurrentProfile { get; }

        DebugLoggingSettings DebugLogging { get; set; }

        /// <summary>
        /// Uses the same string guid key as RemoveProfile.
        /// </summary>
        ProfileSettings GetProfileSetting(string guid);

        void SaveProfileSettings(ProfileSettings profile);

        void RemoveProfile(string guid);

        List<ProfileSettings> GetProfiles();

        LiquidCoolerSettings GetLiquidCooler(SensorInstance sensor);

        /// <summary>
        /// The reread flag has no default here, so every caller must pass it, unlike the DRAM
        /// getters below.
        /// </summary>
        CoolitLedSettings GetCoolitLedSettings(SensorInstance sensor, bool reread);

        LedStripGeneralSettings GetLedStripGeneralSettings(SensorInstance sensor, bool reread);

        LedStripGroupSettings GetLedStripGroupSettings(SensorInstance sensor, bool reread);

        void SaveLiquidCooler(LiquidCoolerSettings settings);

        /// <summary>
        /// Takes the target profile as an argument, whereas SaveLiquidCooler takes no profile
        /// argument.
        /// </summary>
        void SaveLiquidCoolerProfile(List<LiquidCoolerSettings> settings, string profile);

        void SaveLedStripGeneralSettings(LedStripGeneralSettings settings);

        void SaveLedStripGroupSettings(LedStripGroupSettings settings);

        void SaveLedStripGroupProfile(List<LedStripGroupSettings> settings, string profile);

        void SaveCoolitLedSettings(CoolitLedSettings settings);

        void SaveCoolitLedProfileSettings(List<CoolitLedSettings> settings, string profile);

        ConfigurableFanSetting GetFanSettings(SensorInstance sensor, bool reread);

        void SaveFanSettings(ConfigurableFanSetting settings);

        void SaveFanProfileSettings(List<ConfigurableFanSetting> settings, string profile);
        /// <summary>
        /// Accepts any IEnumerable and takes no profile argument, unlike SaveFanProfileSettings.
        /// </summary>
        void SaveFanSettingsBatch(IEnumerable<ConfigurableFanSetting> settings);

        CoolitTempSettings GetTempSettings(SensorInstance sensor);

        void SaveTempSettings(CoolitTempSettings settings);

        /// <summary>
        /// Keyed by a PSUOCPPageInstance rather than a SensorInstance.
        /// </summary>
        PSUOCPSettings GetOCPSettings(PSUOCPPageInstance instance);

        void SaveOCPSettings(PSUOCPSettings settings);

        SensorNotificationData GetNotificationSettings(SensorInstance instance);

        void SaveNotificationSettings(SensorNotificationData settings);

        GroupSetting GetGroupSetting(SensorInstance instance);

        void SaveGroupSetting(GroupSetting setting);

        void SaveGroupProfileSettings(List<GroupSetting> settings, string profile);

        /// <summary>
        /// Takes only the destination, so the source is not a parameter.
        /// </summary>
        void CopyCurrentProfileSettings(string to);

        /// <summary>
        /// The reread flag defaults to false, so callers can leave it out.
        /// </summary>
        DramLedSyncSetSettings GetDramLedSyncSetSettings(SensorInstance sensor, bool reread = false);

        void SaveDramLedSyncSetSettings(DramLedSyncSetSettings settings);

        DramLedRgbSyncSetSettings GetDramLedRgbSyncSetSettings(SensorInstance sensor, bool reread = false);

        void SaveDramLedRgbSyncSetSettings(DramLedRgbSyncSetSettings settings);
    }
}
