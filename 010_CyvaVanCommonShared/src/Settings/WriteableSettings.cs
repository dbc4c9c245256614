/*
 * Adds writes to the settings cache kept by ReadableSettings. Most saves go through Save, which
 * updates the cached list and writes the whole list under its key. The list goes either to the
 * current profile's store or, when the profile is null, to the general store, and then
 * OnCurrentSettingsChanged is raised. SaveToProfile merges lists into a named profile directly in
 * the store. The profile switch, profile removal and case lighting write single values. Each
 * public write ends with OnCurrentSettingsChanged.
 */
using System;
using System.Collections.Generic;
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.Shared.Settings.CachedSettings;
using CyvaVan.Common.Shared.Settings.Led;
using CyvaVan.Common.Shared.Utils;

namespace CyvaVan.Common.Shared.Settings
{
    /// <summary>
    /// The settings cache with writes: each save replaces the entry of its sensor, writes the
    /// whole list at once and then calls OnCurrentSettingsChanged.
    /// </summary>
    public class WriteableSettings : ReadableSettings
    {
        /// <summary>
        /// Key of the single case lighting entry; it holds one object, not a list.
        /// </summary>
        private const string QuareViaCaseLedSettingsKey = "QuareViaCaseLedSettings";

        public WriteableSettings(IKeyValueStoreFactory keyValueStoreFactory)
            : base(keyValueStoreFactory)
        {
        }

        public void ChangeCurrentProfile(string guid)
        {
            // The field changes before the write and the notification, so anything
            // OnCurrentSettingsChanged runs already sees the new guid.
            this.currentProfile = guid;
            this.WriteGeneral(guid, CurrentProfileKey);
            this.OnCurrentSettingsChanged();
        }

        public void SaveProfileSettings(ProfileSettings profile)
        {
            // Profiles sit in the general store (null profile) and are matched by Id, so saving an
            // existing Id replaces that profile.
            this.Save(this.profiles, profile, p => p.Id == profile.Id, ProfilesKey, null);
        }

        public void RemoveProfile(string guid)
        {
            this.profiles.RemoveAll(p => p.Id == guid);
            // The list is written and the change is raised even when no profile had the guid.
            this.WriteGeneral(this.profiles.AsList(), ProfilesKey);
            this.OnCurrentSettingsChanged();
        }

        public void SaveFanSettings(ConfigurableFanSetting settings)
        {
            // CurrentProfile is read at call time, so the entry lands in whichever profile is
            // current when the save runs.
            this.Save(this.fanSettingCollection, settings, s => s.Sensor == settings.Sensor, FanSettingsKey, this.CurrentProfile);
        }

        public void SaveFanProfileSettings(List<ConfigurableFanSetting> settings, string profile)
        {
            // Goes to the named profile, which need not be the current one, and leaves the cached
            // fan list untouched.
            this.SaveToProfile(settings, (a, b) => a.Sensor == b.Sensor, FanSettingsKey, profile);
        }

        public void SaveGroupSetting(GroupSetting setting)
        {
            this.Save(this.groupSettingCollection, setting, s => s.Instance == setting.Instance, GroupSettingsKey, this.CurrentProfile);
        }

        public void SaveGroupProfileSettings(List<GroupSetting> settings, string profile)
        {
            this.SaveToProfile(settings, (a, b) => a.Instance == b.Instance, GroupSettingsKey, profile);
        }

        public void SaveLiquidCooler(LiquidCoolerSettings settings)
        {
            this.Save(this.liquidCoolerSettingsCollection, settings, s => s.Sensor == settings.Sensor, LiquidCoolerSettingsCollectionKey, this.CurrentProfile);
        }

        public void SaveCoolitLedSettings(CoolitLedSettings settings)
        {
            this.Save(this.coolitLedSettingsCollection, settings, s => s.Sensor == settings.Sensor, CoolitLedSettingsCollectionKey, this.CurrentProfile);
        }

        public void SaveTempSettings(CoolitTempSettings settings)
        {
            // The null profile puts temperature settings in the general store, so one set serves
            // all profiles.
            this.Save(this.coolitTempSettingCollection, settings, s => s.Sensor == settings.Sensor, TempSettingsKey, null);
        }

        public void SaveNotificationSettings(SensorNotificationData settings)
        {
            this.Save(this.notificationSettingsCollection, settings, s => s.Sensor == settings.Sensor, NotificaitonSettingsKey, this.CurrentProfile);
        }

        public void SaveAsetekProLedColorSensorSettings(AsetekProLedColorSensorSettings settings)
        {
            this.Save(this.asetekProLedSettingsCollection, settings, s => s.Sensor == settings.Sensor, AsetekProLedSettingsCollectionKey, this.CurrentProfile);
        }

        public void SaveLedStripGeneralSettings(LedStripGeneralSettings settings)
        {
            // Also the general store: the strip's general settings do not follow the profile,
            // unlike its group settings below.
            this.Save(this.ledStripGeneralSettingsCollection, settings, s => s.Sensor == settings.Sensor, LedStripGeneralSettingsKey, null);
        }

        public void SaveLedStripGroupSettings(LedStripGroupSettings settings)
        {
            this.Save(this.ledStripGroupSettingsCollection, settings, s => s.Sensor == settings.Sensor, LedStripGroupSettingsKey, this.CurrentProfile);
        }

        public void SaveDramRgbProLedStripExtraSettings(DramRgbProLedStripExtraSettings settings)
        {
            this.Save(this.dramRgbProLedStripExtraSettingsCollection, settings, s => s.Sensor == settings.Sensor, DramRgbProLedStripExtraSettingsKey, null);
        }

        public void SaveProDeviceFanDetectionTypeSettings(ProDeviceFanDetectionTypeSettings settings)
        {
            this.Save(this.proDeviceFanDetectionTypeSettingsCollection, settings, s => s.Sensor == settings.Sensor, ProDeviceFanDetectionTypeSettingsKey, null);
        }

        public void SaveDramLedSyncSetSettings(DramLedSyncSetSettings settings)
        {
            // Drops every stored set that shares any sensor with the new one. With sets {A,B} and
            // {C}, saving {B,D} removes {A,B}, keeps {C} and adds {B,D}, which leaves A in no set.
            this.dramLedSettingCollection.RemoveAll(s => s.Sensors.Exists(settings.Sensors.Contains));
            // The predicate matches nothing, so no remaining entry is taken as the same one and
            // the new set is added.
            this.Save(this.dramLedSettingCollection, settings, s => false, DramLedSyncSetSettingsKey, this.CurrentProfile);
        }

        public void SaveDramLedRgbSyncSetSettings(DramLedRgbSyncSetSettings settings)
        {
            // Same rule as the sync sets above, applied to the RGB sets.
            this.dramLedRgbSettingCollection.RemoveAll(s => s.Sensors.Exists(settings.Sensors.Contains));
            this.Save(this.dramLedRgbSettingCollection, settings, s => false, DramLedRgbSyncSetSettingsKey, this.CurrentProfile);
        }

        /// <summary>
        /// The case lighting has one entry for the whole case, kept with the general settings.
        /// </summary>
        public QuareViaCaseLedSettings GetQuareViaCaseLedSettings()
        {
            // The lambda builds a default entry for ReadGeneral to use when the key holds nothing.
            return this.ReadGeneral(QuareViaCaseLedSettingsKey, () => new QuareViaCaseLedSettings());
        }

        public void SaveQuareViaCaseLedSettings(QuareViaCaseLedSettings settings)
        {
            // Written whole under one key, with no list and no profile.
            this.WriteGeneral(settings, QuareViaCaseLedSettingsKey);
            this.OnCurrentSettingsChanged();
        }

        protected void WriteGeneral<T>(T value, string key)
        {
            this.storeFactory.GetProfileStore().Set(key, value);
        }

        /// <summary>
        /// Called after every write, so that the holders of other copies of the settings (the
        /// service) can read them again.
        /// </summary>
        protected virtual void OnCurrentSettingsChanged()
        {
            this.UpdateProfileSettings();
        }

        /// <summary>
        /// A null profile writes to the general settings.
        /// </summary>
        private void Save<T>(SettingsList<T> list, T item, Predicate<T> sameSensor, string key, string profile)
        {
            // The cache changes first, then the store receives the whole list rather than just the
            // item, so the stored value matches the cached list after the save.
            list.AddOrUpdate(item, sameSensor);
            this.storeFactory.GetProfileStore(profile).Set(key, list.AsList());
            this.OnCurrentSettingsChanged();
        }

        private void SaveToProfile<T>(List<T> items, Func<T, T, bool> sameSensor, string key, string profile)
        {
            IKeyValueStore store = this.storeFactory.GetProfileStore(profile);
            // Reads the profile's list from the store instead of the cache, since the profile may
            // not be the cached one; a missing key starts an empty list.
            List<T> stored = store.Get<List<T>>(key) ?? new List<T>();
            foreach (T item in items)
            {
                // Each incoming item replaces the stored entry of the same sensor or is appended.
                ListHelper<T>.AddOrUpdate(stored, item, s => sameSensor(s, item));
            }

            // A single write after the loop, so the store receives the merged list at once.
            store.Set(key, stored);
            this.OnCurrentSettingsChanged();
        }
    }
}
