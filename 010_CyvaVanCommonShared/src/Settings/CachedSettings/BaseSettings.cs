/*
 * Base for settings classes backed by a key-value store factory, with the store keys under which
 * each kind of setting is kept. The constructor takes a ProfilesGuardLock, gets the profile store,
 * runs its config update, and loads the profile list. If the list is missing or empty, it seeds
 * Performance, Balanced and Quiet profiles and makes Balanced the current profile. The check and
 * the seeding happen inside the same lock block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.Shared.DataSerialization;
using CyvaVan.Common.Shared.Extensions;
using CyvaVan.Common.Shared.Settings.Led;
using CyvaVan.Common.Shared.Settings.Synchronization;
using CyvaVan.Common.Shared.Utils;

namespace CyvaVan.Common.Shared.Settings.CachedSettings
{
    public abstract class BaseSettings
    {
        protected const string ProfilesKey = "Profiles";

        protected const string OCPSettingsKey = "OCPSettings";

        protected const string CurrentProfileKey = "CurrentProfile";

        protected const string LiquidCoolerSettingsCollectionKey = "LiquidCoolerSettingsCollection";
        
        protected const string AsetekProLedSettingsCollectionKey = "AsetekProLedSettingsCollection";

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

        protected const string ProDeviceFanDetectionTypeSettingsKey = "ProDeviceFanDetectionTypeSettings";
        protected const string DramRgbProLedStripExtraSettingsKey = "DramRgbProLedStripExtraSettings";

        /// <summary>
        /// Kept for subclasses, which get their stores through it.
        /// </summary>
        protected readonly IKeyValueStoreFactory storeFactory;

        protected BaseSettings(IKeyValueStoreFactory keyValueStoreFactory)
        {
            this.storeFactory = keyValueStoreFactory;

            // The using block disposes the lock when the block ends, even if an exception is
            // thrown.
            using (var @lock = new ProfilesGuardLock())
            {
                var profileStore = this.storeFactory.GetProfileStore();

                // Update config if some profile is created from older versions
                profileStore.UpdateConfig();
                // A missing list becomes an empty one, so the count check below works and triggers
                // seeding.
                List<ProfileSettings> profiles = profileStore.Get<List<ProfileSettings>>(ProfilesKey) ?? ListHelper<ProfileSettings>.Create();

                if (profiles.Count == 0)
                {
                    this.CreateBasicProfiles();
                }
            }
        }

        /// <summary>
        /// Seeds three profiles with new Guid ids, empty titles and Orders -3, -2 and -1, in
        /// Performance, Balanced, Quiet order.
        /// </summary>
        private void CreateBasicProfiles()
        {
            var profiles = new List<ProfileSettings>()
            {
                new ProfileSettings() { Id = Guid.NewGuid().ToString(), Order = -3, Title = string.Empty, Type = ProfileType.Performance },
                new ProfileSettings() { Id = Guid.NewGuid().ToString(), Order = -2, Title = string.Empty, Type = ProfileType.Balanced },
                new ProfileSettings() { Id = Guid.NewGuid().ToString(), Order = -1, Title = string.Empty, Type = ProfileType.Quiet }
            };

            // The list built just above contains a Balanced entry, so FirstOrDefault finds it
            // here.
            string currentProfile = profiles.FirstOrDefault(p => p.Type == ProfileType.Balanced).Id;

            var profileStore = this.storeFactory.GetProfileStore();
            // The profile list is stored before the current profile id that refers to one of its
            // entries.
            profileStore.Set(ProfilesKey, profiles);
            profileStore.Set(CurrentProfileKey, currentProfile);
        }
    }
}
