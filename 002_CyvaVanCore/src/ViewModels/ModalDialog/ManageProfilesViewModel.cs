/*
 * Manages the profile list. Each change goes straight into the app settings, and Load then
 * rebuilds Profiles from them, sorted by Order. Remove is enabled only for profiles of type
 * MyProfile.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Core.Services;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;

namespace CyvaVan.Core.ViewModels.ModalDialog
{
    /// <summary>
    /// The user's own profiles: add, rename, remove; the built-in ones stay.
    /// </summary>
    public class ManageProfilesViewModel : ViewModelBase
    {
        private readonly IAppCommonServices services;

        public ManageProfilesViewModel(IAppCommonServices services)
        {
            this.services = services;
            this.Profiles = new ObservableCollection<ProfileViewModel>();
            this.AddCommand = new RelayCommand<string>(this.Add);
            this.RenameCommand = new RelayCommand<ProfileViewModel>(this.Rename);
            // A null profile or null settings disables the command.
            this.RemoveCommand = new RelayCommand<ProfileViewModel>(this.Remove, p => p?.GetSettings()?.Type == ProfileType.MyProfile);
            this.Load();
        }

        public ObservableCollection<ProfileViewModel> Profiles { get; }

        public RelayCommand<string> AddCommand { get; }

        public RelayCommand<ProfileViewModel> RenameCommand { get; }

        public RelayCommand<ProfileViewModel> RemoveCommand { get; }

        private void Add(string title)
        {
            // The new profile goes after the last one: with orders 1, 2 and 5 it gets 6, and with
            // no profiles it gets 1.
            int order = this.services.AppSettings.GetProfiles().Select(p => p.Order).DefaultIfEmpty(0).Max() + 1;
            // A fresh GUID becomes the id, and the title is stored as given.
            this.services.AppSettings.SaveProfileSettings(new ProfileSettings { Id = Guid.NewGuid().ToString(), Title = title, Order = order, Type = ProfileType.MyProfile });
            this.Load();
        }

        private void Rename(ProfileViewModel profile)
        {
            // The view model's Title, already edited through binding, is written to its settings
            // and saved; no reload follows.
            ProfileSettings settings = profile.GetSettings();
            settings.Title = profile.Title;
            this.services.AppSettings.SaveProfileSettings(settings);
        }

        /// <summary>
        /// Removing the current profile makes the first one current.
        /// </summary>
        private void Remove(ProfileViewModel profile)
        {
            this.services.AppSettings.RemoveProfile(profile.Id);
            if (profile.IsCurrent)
            {
                // The remaining profile with the lowest Order becomes current.
                this.services.AppSettings.CurrentProfile = this.services.AppSettings.GetProfiles().OrderBy(p => p.Order).First().Id;
            }

            this.Load();
        }

        private void Load()
        {
            // The list is rebuilt from scratch, so the previous ProfileViewModel instances are
            // replaced after each change.
            this.Profiles.Clear();
            foreach (ProfileSettings profile in this.services.AppSettings.GetProfiles().OrderBy(p => p.Order))
            {
                this.Profiles.Add(new ProfileViewModel(profile, this.services));
            }
        }
    }
}
