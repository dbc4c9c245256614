/*
 * Keeps device and profile settings in memory and persists them through key-value stores obtained
 * from an IKeyValueStoreFactory. Each setting family is a list cached in a field and looked up by
 * sensor or instance. Each save edits that cached list and writes the whole list back under a
 * fixed key. "General" values go to the store returned for a null id. Profile-scoped values go to
 * the store for the id held in CurrentProfile, which is re-read on every profile access. The
 * constructor must establish a current profile before the profile-scoped lists are loaded, and the
 * LED-strip and group saves run asynchronously under per-collection locks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.Shared.Settings.Led;
using CyvaVan.Common.Shared.Settings.Synchronization;
using CyvaVan.Common.Shared.Utils;

namespace CyvaVan.Common.Shared.Settings
{
    /// <summary>
    /// The settings facade behind ISettingsShared; one instance owns the cached lists, so callers
    /// share the same list objects between reads and saves.
    /// </summary>
    public class SettingsShared : ISettingsShared
    {
        /// <summary>
        /// These strings are the persisted store keys, so changing one leaves previously saved data
        /// unreachable under the new key.
        /// </summary>
        protected const string ProfilesKey = "Profiles";
        protected const string OCPSettingsKey = "OCPSettings";
        protected const string CurrentProfileKey = "CurrentProfile";
        protected const string LiquidCoolerSettingsCollectionKey = "LiquidCoolerSettingsCollection";
        protected const string CoolitLedSettingsCollectionKey = "CoolitLedSettingsCollection";
        protected const string LedStripGeneralSettingsKey = "LedStripGeneralSettingsCollection";
        protected const string LedStripGroupSettingsKey = "LedStripGroupSettingsCollection";
        protected const string NotificaitonSettingsKey = "NotificationSettings";
        protected const string FanSettingsKey = "FanSettings";
        protected const string DramLedSyncSetSettingsKey = "DramLedSyncSetSettings";
        protected const string DramLedRgbSyncSetSettingsKey = "DramLedRgbSyncSetSettings";
        protected const string TempSettingsKey = "TempSettings";
        protected const string GroupSettingsKey = "GroupSettings";
        protected const string DebugLoggingSettingsKey = "DebugLoggingSettings";

        private readonly IKeyValueStoreFactory storeFactory;
        /// <summary>
        /// Read-only only as a reference: the list is mutated in place by the profile methods, and
        /// GetProfiles hands out this same instance.
        /// </summary>
        private readonly List<ProfileSettings> profiles;
        private readonly List<CoolitTempSettings> coolitTempSettingCollection;
        private List<PSUOCPSettings> ocpSettingsCollection;
        private List<LiquidCoolerSettings> liquidCoolerSettingsCollection;
        private List<CoolitLedSettings> coolitLedSettingsCollection;
        private List<LedStripGeneralSettings> ledStripGeneralSettingsCollection;
        private List<LedStripGroupSettings> ledStripGroupSettingsCollection;
        private List<SensorNotificationData> notificationSettingsCollection;
        private List<ConfigurableFanSetting> fanSettingCollection;
        private List<DramLedSyncSetSettings> dramLedSettingCollection;
        private List<DramLedRgbSyncSetSettings> dramLedRgbSettingCollection;
        private List<GroupSetting> groupSettingCollection;
        /// <summary>
        /// One lock per collection that is saved on thread-pool tasks, pairing each background save
        /// with its reread so that the list is not replaced or enumerated while a task updates it.
        /// </summary>
        private readonly object ledStripGeneralSettingsLock = new object();
        private readonly object ledStripGroupSettingsLock = new object();
        private readonly object groupSettingLock = new object();

        /// <summary>
        /// Loads all caches eagerly, so a missing key yields an empty list rather than null and
        /// later lookups can call FirstOrDefault without null checks.
        /// </summary>
        public SettingsShared(IKeyValueStoreFactory keyValueStoreFactory)
        {
            this.storeFactory = keyValueStoreFactory;

            using (new ProfilesGuardLock())
            {
                // ListHelper<T>.Create is the fallback used when the stored value is absent
                // (default), so a first run starts from a fresh list.
                this.profiles = this.ReadGeneral<List<ProfileSettings>>(ProfilesKey, ListHelper<ProfileSettings>.Create);
                // On an empty store this seeds the three built-in profiles and sets
                // CurrentProfile, before any ReadProfile call below needs a current profile id.
                if (!this.profiles.Any())
                    this.CreateBasicProfiles();

                this.ledStripGeneralSettingsCollection =
                    this.ReadGeneral<List<LedStripGeneralSettings>>(LedStripGeneralSettingsKey, ListHelper<LedStripGeneralSettings>.Create);
            }

            // These general lists are read outside the guard block; only profiles and LED-strip
            // general settings are loaded inside it.
            this.coolitTempSettingCollection = this.ReadGeneral<List<CoolitTempSettings>>(TempSettingsKey, ListHelper<CoolitTempSettings>.Create);
            this.dramLedSettingCollection = this.ReadGeneral<List<DramLedSyncSetSettings>>(DramLedSyncSetSettingsKey, ListHelper<DramLedSyncSetSettings>.Create);
            this.dramLedRgbSettingCollection = this.ReadGeneral<List<DramLedRgbSyncSetSettings>>(DramLedRgbSyncSetSettingsKey, ListHelper<DramLedRgbSyncSetSettings>.Create);

            // Called directly rather than through the virtual ReadCollections, so no override runs
            // while the base object is still being constructed.
            this.ReadCollectionsInternal();
        }

        /// <summary>
        /// Not cached: every get reads the general store, and with no default provider it yields
        /// null when nothing has been saved.
        /// </summary>
        public string CurrentProfile
        {
            get { return this.ReadGeneral<string>(CurrentProfileKey); }
            set { this.WriteGeneral(value, CurrentProfileKey); }
        }

        /// <summary>
        /// A missing value yields a fresh default object that is not persisted until the setter is
        /// used.
        /// </summary>
        public DebugLoggingSettings DebugLogging
        {
            get { return this.ReadGeneral(DebugLoggingSettingsKey, () => new DebugLoggingSettings()); }
            set { this.WriteGeneral(value, DebugLoggingSettingsKey); }
        }

        public ProfileSettings GetProfileSetting(string guid)
        {
            return this.profiles.FirstOrDefault(p => p.Id == guid);
        }

        /// <summary>
        /// Writes the full profile list each time, so the stored list always mirrors the in-memory
        /// one after a save.
        /// </summary>
        public void SaveProfileSettings(ProfileSettings profile)
        {
            ListHelper<ProfileSettings>.AddOrUpdate(this.profiles, profile, p => p.Id == profile.Id);
            this.WriteGeneral(this.profiles, ProfilesKey);
        }

        /// <summary>
        /// Only profiles of type Custom are removed, so a built-in id leaves the list unchanged,
        /// yet the list is still rewritten.
        /// </summary>
        public void RemoveProfile(string guid)
        {
            this.profiles.RemoveAll(p => p.Id == guid && p.Type == ProfileType.Custom);
            this.WriteGeneral(this.profiles, ProfilesKey);
        }

        /// <summary>
        /// Returns the live cached list, not a copy; edits by callers change shared state but are
        /// not persisted until a later save writes the list.
        /// </summary>
        public List<ProfileSettings> GetProfiles()
        {
            return this.profiles;
        }

        /// <summary>
        /// The default returned for an unknown sensor is created on demand and is not added to the
        /// cache or stored.
        /// </summary>
        public LiquidCoolerSettings GetLiquidCooler(SensorInstance instance)
        {
            return this.liquidCoolerSettingsCollection.FirstOrDefault(
                       s => s.Sensor.Equals(instance))
                     ?? LiquidCoolerSettings.CreateDefault(instance);
        }

        /// <summary>
        /// Unlike the liquid-cooler lookup this returns null when no entry matches, and reread
        /// replaces the cached list with the current profile's stored one before searching.
        /// </summary>
        public CoolitLedSettings GetCoolitLedSettings(SensorInstance instance, bool reread)
        {
            if (reread)
                this.coolitLedSettingsCollection = this.ReadProfile(
                    CoolitLedSettingsCollectionKey,
                    ListHelper<CoolitLedSettings>.Create);

            return this.coolitLedSettingsCollection.FirstOrDefault(
                s => s.Sensor.Equals(instance));
        }

        /// <summary>
        /// Lookup and optional reload share the lock with SaveLedStripGeneralSettings, so a reread
        /// cannot swap the list out while a queued save is modifying it.
        /// </summary>
        public LedStripGeneralSettings GetLedStripGeneralSettings(SensorInstance instance, bool reread)
        {
            lock (this.ledStripGeneralSettingsLock)
            {
                if (reread)
                    this.ledStripGeneralSettingsCollection = this.ReadGeneral<List<LedStripGeneralSettings>>(
                        LedStripGeneralSettingsKey,
                        ListHelper<LedStripGeneralSettings>.Create);

                return
                    this.ledStripGeneralSettingsCollection.FirstOrDefault(
                        s => s.Sensor.Equals(instance));
            }
        }

        /// <summary>
        /// This collection is profile-scoped, so a reread picks up whatever profile CurrentProfile
        /// names at the time of the call.
        /// </summary>
        public LedStripGroupSettings GetLedStripGroupSettings(SensorInstance instance, bool reread)
        {
            lock (this.ledStripGroupSettingsLock)
            {
                if (reread)
                    this.ledStripGroupSettingsCollection = this.ReadProfile<List<LedStripGroupSettings>>(
                        LedStripGroupSettingsKey,
                        ListHelper<LedStripGroupSettings>.Create);

                return
                    this.ledStripGroupSettingsCollection.FirstOrDefault(
                        s => s.Sensor.Equals(instance));
            }
        }

        /// <summary>
        /// Writes to the current profile; the cached list is what gets written, so it must already
        /// reflect that profile.
        /// </summary>
        public void SaveLiquidCooler(LiquidCoolerSettings settings)
        {
            ListHelper<LiquidCoolerSettings>.AddOrUpdate(this.liquidCoolerSettingsCollection, settings, s => s.Sensor.Equals(settings.Sensor));
            this.WriteProfile(this.liquidCoolerSettingsCollection, LiquidCoolerSettingsCollectionKey);
        }

        /// <summary>
        /// Merges into the named profile's stored list read fresh from the store, leaving the
        /// cached current-profile list untouched even when profile is the current one.
        /// </summary>
        public void SaveLiquidCoolerProfile(List<LiquidCoolerSettings> settings, string profile)
        {
            List<LiquidCoolerSettings> current = this.ReadValue(profile, LiquidCoolerSettingsCollectionKey, ListHelper<LiquidCoolerSettings>.Create);
            foreach (LiquidCoolerSettings setting in settings)
            {
                ListHelper<LiquidCoolerSettings>.AddOrUpdate(current, setting, s => s.Sensor.Equals(setting.Sensor));
            }
            this.WriteValue(current, profile, LiquidCoolerSettingsCollectionKey);
        }

        public void SaveCoolitLedSettings(CoolitLedSettings settings)
        {
            ListHelper<CoolitLedSettings>.AddOrUpdate(this.coolitLedSettingsCollection, settings, s => s.Sensor.Equals(settings.Sensor));
            this.WriteProfile(this.coolitLedSettingsCollection, CoolitLedSettingsCollectionKey);
        }

        public void SaveCoolitLedProfileSettings(List<CoolitLedSettings> settings, string profile)
        {
            List<CoolitLedSettings> current = this.ReadValue(profile, CoolitLedSettingsCollectionKey, ListHelper<CoolitLedSettings>.Create);
            foreach (CoolitLedSettings setting in settings)
            {
                ListHelper<CoolitLedSettings>.AddOrUpdate(current, setting, s => s.Sensor.Equals(setting.Sensor));
            }
            this.WriteValue(current, profile, CoolitLedSettingsCollectionKey);
        }

        /// <summary>
        /// The update runs on a thread-pool task, so the caller returns before the list changes or
        /// is written. Concurrent saves and rereads of the List are serialised by a lock.
        /// </summary>
        public void SaveLedStripGeneralSettings(LedStripGeneralSettings settings)
        {
            Task.Run(
                () =>
                    {
                        lock (this.ledStripGeneralSettingsLock)
                        {
                            ListHelper<LedStripGeneralSettings>.AddOrUpdate(this.ledStripGeneralSettingsCollection, settings, s => s.Sensor.Equals(settings.Sensor));
                            this.WriteGeneral(this.ledStripGeneralSettingsCollection, LedStripGeneralSettingsKey);
                        }
                    });
        }

        /// <summary>
        /// Like the general LED-strip save this runs on a task, but it writes via WriteProfile,
        /// which reads CurrentProfile when the task runs, not when this method was called.
        /// </summary>
        public void SaveLedStripGroupSettings(LedStripGroupSettings settings)
        {
            Task.Run(
                () =>
                    {
                        lock (this.ledStripGroupSettingsLock)
                        {
                            ListHelper<LedStripGroupSettings>.AddOrUpdate(this.ledStripGroupSettingsCollection, settings, s => s.Sensor.Equals(settings.Sensor));
                            this.WriteProfile(this.ledStripGroupSettingsCollection, LedStripGroupSettingsKey);
                        }
                    });
        }

        /// <summary>
        /// Read-merge-write against the named profile's stored list without taking
        /// ledStripGroupSettingsLock, since the cached list is not touched.
        /// </summary>
        public void SaveLedStripGroupProfile(List<LedStripGroupSettings> settings, string profile)
        {
            List<LedStripGroupSettings> current = this.ReadValue(profile, LedStripGroupSettingsKey, ListHelper<LedStripGroupSettings>.Create);
            foreach (LedStripGroupSettings setting in settings)
            {
                ListHelper<LedStripGroupSettings>.AddOrUpdate(current, setting, s => s.Sensor.Equals(setting.Sensor));
            }
            this.WriteValue(current, profile, LedStripGroupSettingsKey);
        }

        /// <summary>
        /// Returns null for an unknown sensor; no default entry is created.
        /// </summary>
        public ConfigurableFanSetting GetFanSettings(SensorInstance instance, bool reread)
        {
            if (reread)
                this.fanSettingCollection = this.ReadProfile(
                    FanSettingsKey,
                    ListHelper<ConfigurableFanSetting>.Create);

            return this.fanSettingCollection.FirstOrDefault(
                s => s.Sensor.Equals(instance));
        }

        public void SaveFanSettings(ConfigurableFanSetting settings)
        {
            ListHelper<ConfigurableFanSetting>.AddOrUpdate(this.fanSettingCollection, settings, s => s.Sensor.Equals(settings.Sensor));
            this.WriteProfile(this.fanSettingCollection, FanSettingsKey);
        }

        public void SaveFanProfileSettings(List<ConfigurableFanSetting> settings, string profile)
        {
            List<ConfigurableFanSetting> current = this.ReadValue(profile, FanSettingsKey, ListHelper<ConfigurableFanSetting>.Create);
            foreach (ConfigurableFanSetting setting in settings)
            {
                ListHelper<ConfigurableFanSetting>.AddOrUpdate(current, setting, s => s.Sensor.Equals(setting.Sensor));
            }
            this.WriteValue(current, profile, FanSettingsKey);
        }

        /// <summary>
        /// Applies every entry to the cached list first and then performs a single store write,
        /// instead of one write per fan. Each lambda matches by the sensor copied into sens for
        /// that iteration.
        /// </summary>
        public void SaveFanSettingsBatch(IEnumerable<ConfigurableFanSetting> settings)
        {
            foreach (var setting in settings)
            {
                SensorInstance sens = setting.Sensor;
                ListHelper<ConfigurableFanSetting>.AddOrUpdate(
                    this.fanSettingCollection,
                    setting,
                    s => s.Sensor.Equals(sens));
            }

            this.WriteProfile(
                this.fanSettingCollection,
                FanSettingsKey);
        }

        /// <summary>
        /// An unmatched sensor gets CoolitTempSettings.CreateDefault, which is returned but not
        /// cached or saved.
        /// </summary>
        public CoolitTempSettings GetTempSettings(SensorInstance instance)
        {
            return this.coolitTempSettingCollection.FirstOrDefault(
                       s => s.Sensor.Equals(instance))
                   ?? CoolitTempSettings.CreateDefault(instance);
        }

        public void SaveTempSettings(CoolitTempSettings settings)
        {
            ListHelper<CoolitTempSettings>.AddOrUpdate(this.coolitTempSettingCollection, settings, s => s.Sensor.Equals(settings.Sensor));

            this.WriteGeneral(this.coolitTempSettingCollection, TempSettingsKey);
        }

        /// <summary>
        /// OCP entries are keyed by PSUOCPPageInstance through Instance rather than by Sensor.
        /// </summary>
        public PSUOCPSettings GetOCPSettings(PSUOCPPageInstance instance)
        {
            return this.ocpSettingsCollection.FirstOrDefault(
                       s => s.Instance.Equals(instance))
                    ?? new PSUOCPSettings(instance);
        }

        public void SaveOCPSettings(PSUOCPSettings settings)
        {
            ListHelper<PSUOCPSettings>.AddOrUpdate(this.ocpSettingsCollection, settings, s => s.Instance.Equals(settings.Instance));
            this.WriteProfile(this.ocpSettingsCollection, OCPSettingsKey);
        }

        /// <summary>
        /// Reloads the notification list from the current profile on every call, replacing the
        /// cache, so a following SaveNotificationSettings edits the freshly read list.
        /// </summary>
        public SensorNotificationData GetNotificationSettings(SensorInstance instance)
        {
            this.notificationSettingsCollection = this.ReadProfile(
                NotificaitonSettingsKey,
                ListHelper<SensorNotificationData>.Create);
            return this.notificationSettingsCollection.FirstOrDefault(
                       s => s.Sensor.Equals(instance))
                   ?? new SensorNotificationData(instance);
        }

        public void SaveNotificationSettings(SensorNotificationData settings)
        {
            ListHelper<SensorNotificationData>.AddOrUpdate(this.notificationSettingsCollection, settings, s => s.Sensor.Equals(settings.Sensor));
            this.WriteProfile(this.notificationSettingsCollection, NotificaitonSettingsKey);
        }

        /// <summary>
        /// Always rereads under groupSettingLock and returns null when no entry matches the
        /// instance.
        /// </summary>
        public GroupSetting GetGroupSetting(SensorInstance instance)
        {
            lock (this.groupSettingLock)
            {
                this.groupSettingCollection = this.ReadProfile(
                    GroupSettingsKey,
                    ListHelper<GroupSetting>.Create);

                return this.groupSettingCollection.FirstOrDefault(s => s.Instance.Equals(instance));
            }
        }

        /// <summary>
        /// A null setting is ignored silently; otherwise the merge and write happen later on a
        /// thread-pool task, serialised with GetGroupSetting through groupSettingLock.
        /// </summary>
        public void SaveGroupSetting(GroupSetting setting)
        {
            if (setting != null)
            {
                Task.Run(
                    () =>
                        {
                            lock (this.groupSettingLock)
                            {
                                ListHelper<GroupSetting>.AddOrUpdate(this.groupSettingCollection, setting, s => s.Instance.Equals(setting.Instance));
                                this.WriteProfile(this.groupSettingCollection, GroupSettingsKey);
                            }
                        });
            }
        }

        /// <summary>
        /// Same read-merge-write pattern as the other profile saves, matched by Instance.
        /// </summary>
        public void SaveGroupProfileSettings(List<GroupSetting> settings, string profile)
        {
            List<GroupSetting> current = this.ReadValue(
                profile,
                GroupSettingsKey,
                ListHelper<GroupSetting>.Create);
            foreach (GroupSetting setting in settings)
            {
                ListHelper<GroupSetting>.AddOrUpdate(current, setting, s => s.Instance.Equals(setting.Instance));
            }

            this.WriteValue(current, profile, GroupSettingsKey);
        }

        /// <summary>
        /// Copies the in-memory caches, not the stored data, of six profile-scoped collections to
        /// the target profile id. Any change made to the store since the last reread is therefore
        /// not what gets copied.
        /// </summary>
        public void CopyCurrentProfileSettings(string to)
        {
            this.WriteValue(this.liquidCoolerSettingsCollection, to, LiquidCoolerSettingsCollectionKey);
            this.WriteValue(this.coolitLedSettingsCollection, to, CoolitLedSettingsCollectionKey);
            this.WriteValue(this.ocpSettingsCollection, to, OCPSettingsKey);
            this.WriteValue(this.fanSettingCollection, to, FanSettingsKey);
            this.WriteValue(this.groupSettingCollection, to, GroupSettingsKey);
            this.WriteValue(this.ledStripGroupSettingsCollection, to, LedStripGroupSettingsKey);
        }

        /// <summary>
        /// Matching uses Sensors.Contains because one sync-set entry can cover several sensors; a
        /// miss yields a new single-sensor entry that is not stored.
        /// </summary>
        public DramLedSyncSetSettings GetDramLedSyncSetSettings(SensorInstance instance, bool reread = false)
        {
            if (reread)
            {
                this.dramLedSettingCollection = this.ReadGeneral(
                    DramLedSyncSetSettingsKey,
                    ListHelper<DramLedSyncSetSettings>.Create);
            }

            return this.dramLedSettingCollection.FirstOrDefault(
                       s => s.Sensors.Contains(instance))
                   ?? new DramLedSyncSetSettings(instance);
        }

        /// <summary>
        /// The shared helper reshapes the cached list before the whole list is written to the
        /// general store.
        /// </summary>
        public void SaveDramLedSyncSetSettings(DramLedSyncSetSettings settings)
        {
            this.SaveBaseDramLedSettings(this.dramLedSettingCollection, settings);
            this.WriteGeneral(this.dramLedSettingCollection, DramLedSyncSetSettingsKey);
        }

        public DramLedRgbSyncSetSettings GetDramLedRgbSyncSetSettings(SensorInstance instance, bool reread = false)
        {
            if (reread)
            {
                this.dramLedRgbSettingCollection = this.ReadGeneral(
                    DramLedRgbSyncSetSettingsKey,
                    ListHelper<DramLedRgbSyncSetSettings>.Create);
            }

            return this.dramLedRgbSettingCollection.FirstOrDefault(
                       s => s.Sensors.Contains(instance))
                   ?? new DramLedRgbSyncSetSettings(instance);
        }

        public void SaveDramLedRgbSyncSetSettings(DramLedRgbSyncSetSettings settings)
        {
            this.SaveBaseDramLedSettings(this.dramLedRgbSettingCollection, settings);
            this.WriteGeneral(this.dramLedRgbSettingCollection, DramLedRgbSyncSetSettingsKey);
        }

        /// <summary>
        /// Keeps each sensor in at most one entry. The unsync path reads settings.Sensors[0], so
        /// Sensors must be non-empty then. Example: entries X{A,B} and Y{C}; saving a synced S{B,C}
        /// strips B from X and C from Y, drops the emptied Y, and appends S, leaving X{A} and
        /// S{B,C}.
        /// </summary>
        private void SaveBaseDramLedSettings<T>(List<T> collection, T settings) where T : DramBaseLedSyncSetSettings
        {
            if (!settings.IsSync)
            {
                // Finds the entry that currently holds the first sensor of the unsynced settings.
                T current = collection.FirstOrDefault(s => s.Sensors.Contains(settings.Sensors[0]));
                if (current != null)
                {
                    collection.Remove(current);
                    // The old entry is replaced by the results of current.Unsync() of type T,
                    // minus any that contain that sensor, so the appended settings become its only
                    // owner.
                    foreach (T val in current.Unsync().OfType<T>().Where(s => !s.Sensors.Contains(settings.Sensors[0])))
                    {
                        collection.Add(val);
                    }
                }
            }
            else
            {
                // Removes this exact object if it is already cached. Otherwise the loop below
                // would strip its own sensors, and the final Add would insert a second reference.
                collection.RemoveAll(s => ReferenceEquals(s, settings));
                foreach (SensorInstance sens in settings.Sensors)
                {
                    // Only the first entry containing each sensor is edited, which suffices while
                    // the one-entry-per-sensor rule holds.
                    T current = collection.FirstOrDefault(s => s.Sensors.Contains(sens));
                    if (current != null)
                        current.Sensors.Remove(sens);
                }

                // ToList takes a snapshot so entries can be removed without modifying the
                // collection being enumerated.
                foreach (T val in collection.Where(s => s.Sensors.Count == 0).ToList())
                {
                    collection.Remove(val);
                }
            }

            // Both paths end by appending the saved settings, so the saved entry moves to the end
            // of the list.
            collection.Add(settings);
        }

        /// <summary>
        /// Null elements in a stored list are removed before the value is returned, so lookups that
        /// dereference s.Sensor do not meet null entries.
        /// </summary>
        protected T ReadGeneral<T>(string key, Func<T> defaultValueProvider = null)
        {
            T value = this.ReadValue(null, key, defaultValueProvider);
            var list = value as IList;
            if (list != null)
                RemoveListNulls(list);

            return value;
        }

        /// <summary>
        /// The profile id comes from CurrentProfile, itself a general-store read, so each profile
        /// read costs two store lookups.
        /// </summary>
        protected T ReadProfile<T>(string key, Func<T> defaultValueProvider)
        {
            T value = this.ReadValue(this.CurrentProfile, key, defaultValueProvider);
            var valueAsList = value as IList;
            if (valueAsList != null)
                RemoveListNulls(valueAsList);

            return value;
        }

        /// <summary>
        /// A null guid selects the general store. When the stored value equals default(T) and a
        /// provider is given, the provider's value is returned instead and is not written back. For
        /// a value type such as int, a stored 0 would also be replaced.
        /// </summary>
        protected T ReadValue<T>(string guid, string key, Func<T> defaultValueProvider)
        {
            T value = this.storeFactory.GetProfileStore(guid).Get<T>(key);

            if (defaultValueProvider != null && EqualityComparer<T>.Default.Equals(value, default(T)))
                return defaultValueProvider();

            return value;
        }

        protected void WriteGeneral<T>(T value, string key)
        {
            this.WriteValue(value, null, key);
        }

        protected void WriteProfile<T>(T value, string key)
        {
            this.WriteValue(value, this.CurrentProfile, key);
        }

        /// <summary>
        /// Every write replaces the whole value under the key; there is no partial update.
        /// </summary>
        protected void WriteValue<T>(T value, string guid, string key)
        {
            this.storeFactory.GetProfileStore(guid).Set(key, value);
        }

        /// <summary>
        /// Reloads all profile-scoped caches, for example after CurrentProfile changes; derived
        /// classes can override it to extend the reload.
        /// </summary>
        protected virtual void ReadCollections()
        {
            this.ReadCollectionsInternal();
        }

        /// <summary>
        /// General collections (temperature, LED-strip general, DRAM) are not reloaded here because
        /// they do not depend on the current profile.
        /// </summary>
        private void ReadCollectionsInternal()
        {
            this.liquidCoolerSettingsCollection = this.ReadProfile(LiquidCoolerSettingsCollectionKey, ListHelper<LiquidCoolerSettings>.Create);
            this.coolitLedSettingsCollection = this.ReadProfile(CoolitLedSettingsCollectionKey, ListHelper<CoolitLedSettings>.Create);
            this.ledStripGroupSettingsCollection = this.ReadProfile(LedStripGroupSettingsKey, ListHelper<LedStripGroupSettings>.Create);
            this.ocpSettingsCollection = this.ReadProfile(OCPSettingsKey, ListHelper<PSUOCPSettings>.Create);
            this.notificationSettingsCollection = this.ReadProfile(NotificaitonSettingsKey, ListHelper<SensorNotificationData>.Create);
            this.fanSettingCollection = this.ReadProfile(FanSettingsKey, ListHelper<ConfigurableFanSetting>.Create);
            this.groupSettingCollection = this.ReadProfile(GroupSettingsKey, ListHelper<GroupSetting>.Create);
        }

        /// <summary>
        /// Creates Performance, Balanced and Quiet with Order -3, -2 and -1 and new GUID ids. Each
        /// SaveProfileSettings call rewrites the list, so seeding causes three writes, and Balanced
        /// is made current.
        /// </summary>
        private void CreateBasicProfiles()
        {
            if (this.profiles.Count == 0)
            {
                this.SaveProfileSettings(new ProfileSettings { Id = Guid.NewGuid().ToString(), Order = -3, Title = string.Empty, Type = ProfileType.Performance });
                ProfileSettings balancedProfile = new ProfileSettings { Id = Guid.NewGuid().ToString(), Order = -2, Title = string.Empty, Type = ProfileType.Balanced };
                this.SaveProfileSettings(balancedProfile);
                this.SaveProfileSettings(new ProfileSettings { Id = Guid.NewGuid().ToString(), Order = -1, Title = string.Empty, Type = ProfileType.Quiet });
                this.CurrentProfile = balancedProfile.Id;
            }
        }

        /// <summary>
        /// Iterates from the end so each RemoveAt only shifts already visited items. Example: [a,
        /// null, null, b] keeps b at index 3, removes indexes 2 and 1, and leaves [a, b].
        /// </summary>
        private void RemoveListNulls(IList list)
        {
            for (int i = list.Count - 1; i >= 0; i--)
            {
                if (list[i] == null)
                    list.RemoveAt(i);
            }
        }
    }
}
