/*
 * Loads device and profile settings from the key-value stores held by the base class into locked
 * in-memory lists, and answers per-sensor lookups from those lists. Update refreshes the store
 * configuration, then reloads general values such as the current profile id, then reloads values
 * kept under that profile. Getters only search the cached lists and never read the store, so
 * values written to the store show up here only after the next Update. Several getters build a
 * default object when nothing matches, while others return null.
 */
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.Shared.Settings.Led;
using CyvaVan.Common.Shared.Utils;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace CyvaVan.Common.Shared.Settings.CachedSettings
{
    public class ReadableSettings : BaseSettings, IReadableSettings, IContainsDebugLoggingSettings
    {
        /// <summary>
        /// Profile id read from the general store; it selects which profile store
        /// UpdateProfileSettings reads. It stays null when nothing is stored, because it is read
        /// without a default provider.
        /// </summary>
        protected string currentProfile;
        protected DebugLoggingSettings debugLogging;
        /// <summary>
        /// Each collection is refilled by Init on every Update; readonly keeps the same
        /// SettingsList instance, so its lock stays the same across reloads.
        /// </summary>
        protected readonly SettingsList<ProfileSettings> profiles = new SettingsList<ProfileSettings>();
        protected readonly SettingsList<CoolitTempSettings> coolitTempSettingCollection = new SettingsList <CoolitTempSettings>();
        protected readonly SettingsList<PSUOCPSettings> ocpSettingsCollection = new SettingsList<PSUOCPSettings>();
        protected readonly SettingsList<LiquidCoolerSettings> liquidCoolerSettingsCollection = new SettingsList<LiquidCoolerSettings>();
        protected readonly SettingsList<AsetekProLedColorSensorSettings> asetekProLedSettingsCollection = new SettingsList<AsetekProLedColorSensorSettings>();
        protected readonly SettingsList<CoolitLedSettings> coolitLedSettingsCollection = new SettingsList<CoolitLedSettings>();
        protected readonly SettingsList<LedStripGeneralSettings> ledStripGeneralSettingsCollection = new SettingsList<LedStripGeneralSettings>();
        protected readonly SettingsList<LedStripGroupSettings> ledStripGroupSettingsCollection = new SettingsList<LedStripGroupSettings>();
        protected readonly SettingsList<SensorNotificationData> notificationSettingsCollection = new SettingsList<SensorNotificationData>();
        protected readonly SettingsList<ConfigurableFanSetting> fanSettingCollection = new SettingsList<ConfigurableFanSetting>();
        protected readonly SettingsList<DramLedSyncSetSettings> dramLedSettingCollection = new SettingsList<DramLedSyncSetSettings>();
        protected readonly SettingsList<DramLedRgbSyncSetSettings> dramLedRgbSettingCollection = new SettingsList<DramLedRgbSyncSetSettings>();
        protected readonly SettingsList<GroupSetting> groupSettingCollection = new SettingsList<GroupSetting>();
        protected readonly SettingsList<ProDeviceFanDetectionTypeSettings> proDeviceFanDetectionTypeSettingsCollection = new SettingsList<ProDeviceFanDetectionTypeSettings>();
        protected readonly SettingsList<DramRgbProLedStripExtraSettings> dramRgbProLedStripExtraSettingsCollection = new SettingsList<DramRgbProLedStripExtraSettings>();

        /// <summary>
        /// Loads everything once at construction so the getters work before any explicit Update
        /// call.
        /// </summary>
        public ReadableSettings(IKeyValueStoreFactory keyValueStoreFactory) : base (keyValueStoreFactory)
        {
            Update();
        }

        public void Update()
        {
            // Runs before any read so the stores queried below come from the factory's current
            // configuration.
            storeFactory.UpdateConfig();
            // General settings must load first because they set currentProfile, which ReadProfile
            // uses to pick the profile store; swapping these two calls would read profile values
            // under the previous profile id.
            UpdateGeneralSettings();
            UpdateProfileSettings();
        }

        public string CurrentProfile { get { return currentProfile; } }
        public IDebugLoggingSettings DebugLogging { get { return debugLogging; } }

        public AsetekProLedColorSensorSettings GetAsetekProLedColorSensorSettings(SensorInstance sensor)
        {
            // When no entry matches, this returns a new default instance that is not added to the
            // collection, so changes made to it are not cached.
            return asetekProLedSettingsCollection.FirstOrDefault(s => s.Sensor.Equals(sensor)) ?? new AsetekProLedColorSensorSettings(sensor);
        }

        public CoolitLedSettings GetCoolitLedSettings(SensorInstance sensor)
        {
            // Returns null when no entry matches the sensor, unlike the getters that fall back to
            // a default.
            return coolitLedSettingsCollection.FirstOrDefault(s => s.Sensor.Equals(sensor));
        }

        public DramLedRgbSyncSetSettings GetDramLedRgbSyncSetSettings(SensorInstance sensor)
        {
            // A sync set can cover several sensors, so the match tests membership in Sensors
            // rather than equality; the fallback set holds only the requested sensor.
            return dramLedRgbSettingCollection.FirstOrDefault(s => s.Sensors.Contains(sensor)) ?? new DramLedRgbSyncSetSettings(sensor);
        }

        public DramLedSyncSetSettings GetDramLedSyncSetSettings(SensorInstance sensor)
        {
            return dramLedSettingCollection.FirstOrDefault(s => s.Sensors.Contains(sensor)) ?? new DramLedSyncSetSettings(sensor);
        }

        public ConfigurableFanSetting GetFanSettings(SensorInstance sensor)
        {
            return fanSettingCollection.FirstOrDefault(s => s.Sensor.Equals(sensor));
        }

        public GroupSetting GetGroupSetting(SensorInstance sensor)
        {
            // Matched on Instance rather than Sensor; returns null when absent.
            return groupSettingCollection.FirstOrDefault(s => s.Instance.Equals(sensor));
        }

        public LedStripGeneralSettings GetLedStripGeneralSettings(SensorInstance sensor)
        {
            return ledStripGeneralSettingsCollection.FirstOrDefault(s => s.Sensor.Equals(sensor));
        }

        public LedStripGroupSettings GetLedStripGroupSettings(SensorInstance sensor)
        {
            return ledStripGroupSettingsCollection.FirstOrDefault(s => s.Sensor.Equals(sensor));
        }

        public LiquidCoolerSettings GetLiquidCooler(SensorInstance sensor)
        {
            return liquidCoolerSettingsCollection.FirstOrDefault(s => s.Sensor.Equals(sensor)) ?? LiquidCoolerSettings.CreateDefault(sensor);
        }

        public SensorNotificationData GetNotificationSettings(SensorInstance sensor)
        {
            return notificationSettingsCollection.FirstOrDefault(s => s.Sensor.Equals(sensor)) ?? new SensorNotificationData(sensor);
        }

        public PSUOCPSettings GetOCPSettings(PSUOCPPageInstance sensor)
        {
            // Keyed by a PSUOCPPageInstance instead of a SensorInstance.
            return ocpSettingsCollection.FirstOrDefault(s => s.Instance.Equals(sensor)) ?? new PSUOCPSettings(sensor);
        }

        public List<ProfileSettings> GetProfiles()
        {
            // AsList returns a copy, so callers can change the result without touching the cache.
            return profiles.AsList();
        }

        public ProfileSettings GetProfileSetting(string guid)
        {
            // Plain string equality on Id; returns null when no profile matches, and a null guid
            // matches only a profile whose Id is also null.
            return profiles.FirstOrDefault(p => p.Id == guid);
        }

        public CoolitTempSettings GetTempSettings(SensorInstance sensor)
        {
            return coolitTempSettingCollection.FirstOrDefault(s => s.Sensor.Equals(sensor)) ?? CoolitTempSettings.CreateDefault(sensor);
        }

        public ProDeviceFanDetectionTypeSettings GetProDeviceFanDetectionTypeSettings(SensorInstance sensor)
        {
            return proDeviceFanDetectionTypeSettingsCollection.FirstOrDefault(s => s.Sensor.Equals(sensor)) ?? new ProDeviceFanDetectionTypeSettings(sensor);
        }

        public DramRgbProLedStripExtraSettings GetDramRgbProLedStripExtraSettings(SensorInstance sensor)
        {
            return dramRgbProLedStripExtraSettingsCollection.FirstOrDefault(s => s.Sensor.Equals(sensor));
        }

        protected void UpdateGeneralSettings()
        {
            currentProfile = ReadGeneral<string>(CurrentProfileKey);
            debugLogging = ReadGeneral(DebugLoggingSettingsKey, () => new DebugLoggingSettings());

            // Each list key falls back to the list from ListHelper.Create when unset, so Init gets
            // a collection instead of null.
            profiles.Init(ReadGeneral(ProfilesKey, ListHelper<ProfileSettings>.Create));
            ledStripGeneralSettingsCollection.Init(ReadGeneral(LedStripGeneralSettingsKey, ListHelper<LedStripGeneralSettings>.Create));

            coolitTempSettingCollection.Init(ReadGeneral(TempSettingsKey, ListHelper<CoolitTempSettings>.Create));
            proDeviceFanDetectionTypeSettingsCollection.Init(ReadGeneral(ProDeviceFanDetectionTypeSettingsKey, ListHelper<ProDeviceFanDetectionTypeSettings>.Create));

            dramRgbProLedStripExtraSettingsCollection.Init(ReadGeneral(DramRgbProLedStripExtraSettingsKey, ListHelper<DramRgbProLedStripExtraSettings>.Create));
        }

        protected void UpdateProfileSettings()
        {
            // These keys come from the store of the current profile, so changing currentProfile
            // and calling Update swaps this whole group at once.
            asetekProLedSettingsCollection.Init(ReadProfile(AsetekProLedSettingsCollectionKey, ListHelper<AsetekProLedColorSensorSettings>.Create));
            coolitLedSettingsCollection.Init(ReadProfile(CoolitLedSettingsCollectionKey, ListHelper<CoolitLedSettings>.Create));
            fanSettingCollection.Init(ReadProfile(FanSettingsKey, ListHelper<ConfigurableFanSetting>.Create));
            groupSettingCollection.Init(ReadProfile(GroupSettingsKey, ListHelper<GroupSetting>.Create));
            ledStripGroupSettingsCollection.Init(ReadProfile(LedStripGroupSettingsKey, ListHelper<LedStripGroupSettings>.Create));
            liquidCoolerSettingsCollection.Init(ReadProfile(LiquidCoolerSettingsCollectionKey, ListHelper<LiquidCoolerSettings>.Create));
            notificationSettingsCollection.Init(ReadProfile(NotificaitonSettingsKey, ListHelper<SensorNotificationData>.Create));
            ocpSettingsCollection.Init(ReadProfile(OCPSettingsKey, ListHelper<PSUOCPSettings>.Create));

            dramLedRgbSettingCollection.Init(ReadProfile(DramLedRgbSyncSetSettingsKey, ListHelper<DramLedRgbSyncSetSettings>.Create));
            dramLedSettingCollection.Init(ReadProfile(DramLedSyncSetSettingsKey, ListHelper<DramLedSyncSetSettings>.Create));
        }

        protected T ReadGeneral<T>(string key, Func<T> defaultValueProvider = null)
        {
            // Null as the profile id, where ReadProfile passes CurrentProfile.
            var result = ReadValue(null, key, defaultValueProvider);

            var list = result as IList;
            // Nulls are removed in place, so getter lambdas such as s.Sensor.Equals never run on a
            // null entry.
            if (list != null) RemoveListNulls(list);

            return result;
        }

        protected T ReadProfile<T>(string key, Func<T> defaultValueProvider)
        {
            var result = ReadValue(CurrentProfile, key, defaultValueProvider);

            var list = result as IList;
            if (list != null) RemoveListNulls(list);

            return result;
        }

        protected T ReadValue<T>(string guid, string key, Func<T> defaultValueProvider)
        {
            var result = storeFactory.GetProfileStore(guid).Get<T>(key);

            // A stored value equal to default(T) counts as missing. For reference types this means
            // null; for value types a value such as 0 or false is also replaced by the provider's
            // value. Without a provider the raw result, possibly null, is returned.
            if (defaultValueProvider != null && EqualityComparer<T>.Default.Equals(result, default(T)))
            {
                return defaultValueProvider();
            }

            return result;
        }

        private void RemoveListNulls(IList list)
        {
            // Walks backwards so RemoveAt never shifts an item that has not been visited yet. For
            // [a, null, null] it removes index 2 and then index 1. A forward loop would remove
            // index 1, move the second null into index 1, and skip it.
            for (var i = list.Count - 1; i >= 0; i--)
            {
                if (list[i] == null) list.RemoveAt(i);
            }
        }
    }
}
