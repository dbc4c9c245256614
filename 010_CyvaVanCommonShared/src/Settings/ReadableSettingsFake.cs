/*
 * Implements the readable settings and debug-logging interfaces without any store. Each per-sensor
 * getter returns a newly built default object, Update does nothing, and CurrentProfile is an empty
 * string. A single Balanced profile with a new Guid is made per instance and returned for every
 * profile query. Debug logging is off with a null folder, so NLogConfigurator.GetFileName returns
 * an empty string for this instance.
 */
using System;
using System.Collections.Generic;
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.Shared.Settings.CachedSettings;
using CyvaVan.Common.Shared.Settings.Led;

namespace CyvaVan.Common.Shared.Settings
{
    public class ReadableSettingsFake : IReadableSettings, IContainsDebugLoggingSettings
    {
        public string CurrentProfile
        {
            get
            {
                // Always empty, so it never matches the Id of the profile returned by GetProfiles.
                return string.Empty;
            }
        }

        public AsetekProLedColorSensorSettings GetAsetekProLedColorSensorSettings(SensorInstance sensor)
        {
            // Uses the parameterless constructor, so the color lists are not filled.
            return new AsetekProLedColorSensorSettings();
        }

        public CoolitLedSettings GetCoolitLedSettings(SensorInstance sensor)
        {
            return new CoolitLedSettings();
        }

        public DramLedRgbSyncSetSettings GetDramLedRgbSyncSetSettings(SensorInstance sensor)
        {
            return new DramLedRgbSyncSetSettings();
        }

        public DramLedSyncSetSettings GetDramLedSyncSetSettings(SensorInstance sensor)
        {
            return new DramLedSyncSetSettings();
        }

        public ConfigurableFanSetting GetFanSettings(SensorInstance sensor)
        {
            return new ConfigurableFanSetting();
        }

        public GroupSetting GetGroupSetting(SensorInstance instance)
        {
            return new GroupSetting();
        }

        public LedStripGeneralSettings GetLedStripGeneralSettings(SensorInstance sensor)
        {
            return new LedStripGeneralSettings();
        }

        public LedStripGroupSettings GetLedStripGroupSettings(SensorInstance sensor)
        {
            return new LedStripGroupSettings();
        }

        public LiquidCoolerSettings GetLiquidCooler(SensorInstance sensor)
        {
            return new LiquidCoolerSettings();
        }

        public SensorNotificationData GetNotificationSettings(SensorInstance instance)
        {
            return new SensorNotificationData();
        }

        public PSUOCPSettings GetOCPSettings(PSUOCPPageInstance instance)
        {
            return new PSUOCPSettings();
        }

        public ProDeviceFanDetectionTypeSettings GetProDeviceFanDetectionTypeSettings(SensorInstance sensor)
        {
            return new ProDeviceFanDetectionTypeSettings();
        }
        public DramRgbProLedStripExtraSettings GetDramRgbProLedStripExtraSettings(SensorInstance sensor)
        {
            return new DramRgbProLedStripExtraSettings();
        }

        /// <summary>
        /// Each call returns a new list holding the same profile object, so changes to that profile
        /// show up in later calls.
        /// </summary>
        public List<ProfileSettings> GetProfiles()
        {
            return new List<ProfileSettings>() { this.balancedProfile };
        }

        public ProfileSettings GetProfileSetting(string guid)
        {
            // The guid is ignored; every lookup returns the one Balanced profile.
            return this.balancedProfile;
        }

        public CoolitTempSettings GetTempSettings(SensorInstance sensor)
        {
            // Unlike the other getters, this uses the type's own per-sensor default factory.
            return CoolitTempSettings.CreateDefault(sensor);
        }

        public void Update()
        {
        }

        /// <summary>
        /// Each instance gets its own Guid, so two instances report different ids. Order -2 matches
        /// the Balanced profile that BaseSettings seeds.
        /// </summary>
        private readonly ProfileSettings balancedProfile = new ProfileSettings() { Id = Guid.NewGuid().ToString(), Order = -2, Title = string.Empty, Type = ProfileType.Balanced };

        public IDebugLoggingSettings DebugLogging
        {
            get { return this.debugLoggingSettings; }
        }

        /// <summary>
        /// Returned as the IDebugLoggingSettings for this instance.
        /// </summary>
        private readonly DebugLoggingSettings debugLoggingSettings = new DebugLoggingSettings
        {
            EnableDebugLogging = false,
            LoggingFolder = null
        };
    }
}
