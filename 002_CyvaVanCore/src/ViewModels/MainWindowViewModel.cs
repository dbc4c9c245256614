/*
 * Builds the main window's commands, each opening a named dialog through the dialog service, some
 * with a new view model. The profile menu is a single ProfileMenuViewModel that rebuilds its list
 * when created, on every profile change event, and after the Manage profiles dialog closes.
 * CheckUpdatesAtStart and OnExit are left for the caller to invoke.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Core.Services;
using CyvaVan.Core.Utils;
using CyvaVan.Core.ViewModels.ModalDialog;
using GalaSoft.MvvmLight.Command;

namespace CyvaVan.Core.ViewModels
{
    /// <summary>
    /// The main window: the profile menu and the dialogs it opens.
    /// </summary>
    public class MainWindowViewModel
    {
        private readonly IAppCommonServices services;
        private readonly SoftwareUpdateService updates;

        public MainWindowViewModel(IAppCommonServices services, SoftwareUpdateService updates)
        {
            this.services = services;
            this.updates = updates;
            this.AboutOpen = new RelayCommand(() => services.DialogService.ShowDialog("About"));
            this.SettingsOpen = new RelayCommand(() => services.DialogService.ShowDialog("Settings"));
            // The lambda reads this.Profiles only when it runs, and by then the constructor has
            // assigned it.
            this.ManageProfilesOpen = new RelayCommand(async () =>
            {
                await services.DialogService.ShowDialog("ManageProfiles", new ManageProfilesViewModel(services));
                // Profiles holds one menu. Reloading it after the dialog closes shows the profiles
                // as they stand then, and the argument is ignored.
                this.Profiles[0].Load(null);
            });
            // This must come after ManageProfilesOpen, which the menu puts on its last entry.
            this.Profiles = new List<ProfileMenuViewModel> { new ProfileMenuViewModel(services, this.ManageProfilesOpen) };
            this.CheckUpdatesOpen = new RelayCommand(() => services.DialogService.ShowDialog("CheckForUpdates", new CheckUpdateViewModel(updates, services)));
            this.DevicesUpdatesOpen = new RelayCommand(() => services.DialogService.ShowDialog("CheckDevicesUpdates", new CheckDevicesUpdatesViewModel(services)));
        }

        public List<ProfileMenuViewModel> Profiles { get; }

        public RelayCommand AboutOpen { get; }

        public RelayCommand SettingsOpen { get; }

        public RelayCommand ManageProfilesOpen { get; }

        public RelayCommand CheckUpdatesOpen { get; }

        public RelayCommand DevicesUpdatesOpen { get; }

        /// <summary>
        /// At start-up, offers a newer program unless the user chose never to check.
        /// </summary>
        public async Task CheckUpdatesAtStart()
        {
            // Nothing opens when the check returns false.
            if (await this.updates.CheckNeedUpdate())
            {
                await this.services.DialogService.ShowDialog("UpdatesAvailable", new UpdatesAvailableViewModel(this.updates));
            }
        }

        /// <summary>
        /// Closes the connection to the service before the program ends.
        /// </summary>
        public void OnExit()
        {
            (this.services.DataService as IDisposable)?.Dispose();
        }

        /// <summary>
        /// The profiles to pick from, in their order, then the entry managing them; the list follows
        /// every change of profile and every visit to the Manage profiles dialog.
        /// </summary>
        public class ProfileMenuViewModel
        {
            private readonly IAppCommonServices services;
            private readonly RelayCommand manageProfiles;

            public ProfileMenuViewModel(IAppCommonServices services, RelayCommand manageProfiles)
            {
                this.services = services;
                this.manageProfiles = manageProfiles;
                // Filling the list now means the menu is complete before the first change event
                // arrives.
                this.Load(null);
                // Each profile change reloads the whole list.
                services.AppSettings.ProfileChange.Subscribe(this.Load);
            }

            public SnapshotCollection<ProfileViewModel> Profiles { get; } = new SnapshotCollection<ProfileViewModel>();

            public void Load(string profile)
            {
                // Every reload clears the list and makes new ProfileViewModel objects.
                this.Profiles.Clear();
                // Sorted by Order ascending. OrderBy is stable, so equal orders keep the order
                // GetProfiles gives.
                foreach (var settings in this.services.AppSettings.GetProfiles().OrderBy(p => p.Order))
                {
                    this.Profiles.Add(new ProfileViewModel(settings, this.services));
                }

                // The last entry is a ProfileSettings made in place with type ProfileManaging,
                // carrying the manage command rather than a saved profile.
                this.Profiles.Add(new ProfileViewModel(new ProfileSettings { Type = ProfileType.ProfileManaging }, this.services, this.manageProfiles));
            }
        }
    }
}
