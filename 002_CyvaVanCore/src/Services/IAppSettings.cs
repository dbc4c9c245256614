/*
 * Holds the client's settings as properties and as pairs of get and save methods. Most kinds of
 * device setting are fetched by the SensorInstance they belong to and saved back as a whole
 * object, while fan and group settings can also be saved as a list for one profile. Profiles
 * themselves are listed, fetched and removed by a guid string. ProfileService subscribes to
 * ProfileChange and, for each profile string it yields, has every device in the pool apply it.
 */
using System;
using System.Collections.Generic;
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Common.Shared.Settings.Led;
using CyvaVan.Core.Data;
using CyvaVan.Core.Settings;

namespace CyvaVan.Core.Services
{
    /// <summary>
    /// The client's settings: the device settings shared with the service and the client's own.
    /// </summary>
    public interface IAppSettings : IContainsDebugLoggingSettings
    {
        string CurrentProfile { get; set; }

        /// <summary>
        /// Each value is a profile string; ProfileService handles it by calling OnProfile on every
        /// device in the pool, and OnProfileChange on those that implement IReactProfileChanging.
        /// </summary>
        IObservable<string> ProfileChange { get; }

        ClinkSettings ClinkSettings { get; set; }

        bool IsNeverCheckUpdates { get; set; }

        string LogFilePath { get; set; }

        int LoggingInterval { get; set; }

        bool LogToFileEnabled { get; set; }

        List<SensorSettingsForLogging> GraphingSensors { get; set; }

        CaseImageSettings CaseImage { get; set; }

        /// <summary>
        /// Looks a profile up by the same guid string that RemoveProfile takes.
        /// </summary>
        ProfileSettings GetProfileSetting(string guid);

        List<ProfileSettings> GetProfiles();

        void SaveProfileSettings(ProfileSettings profile);

        void RemoveProfile(string guid);

        ConfigurableFanSetting GetFanSettings(SensorInstance sensor);

        void SaveFanSettings(ConfigurableFanSetting settings);

        /// <summary>
        /// Saves a whole list of fan settings under the given profile string in one call, rather
        /// than one SaveFanSettings call per sensor.
        /// </summary>
        void SaveFanProfileSettings(List<ConfigurableFanSetting> settings, string profile);

        GroupSetting GetGroupSetting(SensorInstance instance);

        void SaveGroupSetting(GroupSetting setting);

        void SaveGroupProfileSettings(List<GroupSetting> settings, string profile);

        LiquidCoolerSettings GetLiquidCooler(SensorInstance sensor);

        void SaveLiquidCooler(LiquidCoolerSettings settings);

        CoolitLedSettings GetCoolitLedSettings(SensorInstance sensor);

        void SaveCoolitLedSettings(CoolitLedSettings settings);

        CoolitTempSettings GetTempSettings(SensorInstance sensor);

        void SaveTempSettings(CoolitTempSettings settings);

        SensorNotificationData GetNotificationSettings(SensorInstance instance);

        void SaveNotificationSettings(SensorNotificationData settings);

        AsetekProLedColorSensorSettings GetAsetekProLedColorSensorSettings(SensorInstance sensor);

        void SaveAsetekProLedColorSensorSettings(AsetekProLedColorSensorSettings settings);

        /// <summary>
        /// Unlike most getters here, this takes no sensor, so there is one such setting for the
        /// client rather than one per sensor.
        /// </summary>
        QuareViaCaseLedSettings GetQuareViaCaseLedSettings();

        void SaveQuareViaCaseLedSettings(QuareViaCaseLedSettings settings);

        LedStripGeneralSettings GetLedStripGeneralSettings(SensorInstance sensor);

        void SaveLedStripGeneralSettings(LedStripGeneralSettings settings);

        LedStripGroupSettings GetLedStripGroupSettings(SensorInstance sensor);

        void SaveLedStripGroupSettings(LedStripGroupSettings settings);

        DramRgbProLedStripExtraSettings GetDramRgbProLedStripExtraSettings(SensorInstance sensor);

        void SaveDramRgbProLedStripExtraSettings(DramRgbProLedStripExtraSettings settings);

        ProDeviceFanDetectionTypeSettings GetProDeviceFanDetectionTypeSettings(SensorInstance sensor);

        void SaveProDeviceFanDetectionTypeSettings(ProDeviceFanDetectionTypeSettings settings);

        DramLedRgbSyncSetSettings GetDramLedRgbSyncSetSettings(SensorInstance sensor);

        void SaveDramLedRgbSyncSetSettings(DramLedRgbSyncSetSettings settings);

        DramLedSyncSetSettings GetDramLedSyncSetSettings(SensorInstance sensor);

        void SaveDramLedSyncSetSettings(DramLedSyncSetSettings settings);
    }
}
