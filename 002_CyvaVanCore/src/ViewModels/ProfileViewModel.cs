using System.Linq;
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Core.Services;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;

namespace CyvaVan.Core.ViewModels
{
    /// <summary>
    /// One settings profile. A built-in profile without a title shows its type's name.
    /// </summary>
    public class ProfileViewModel : ViewModelBase
    {
        private readonly IAppSettings settings;

        public ProfileViewModel(ProfileSettings profile, IAppCommonServices services)
        {
            this.settings = services.AppSettings;
            this.Id = profile.Id;
            this.Title = string.IsNullOrEmpty(profile.Title) ? services.StringProvider.GetString("ProfileType." + profile.Type) : profile.Title;
            this.ClickCommand = new RelayCommand(() => this.settings.CurrentProfile = this.Id);
        }

        /// <summary>
        /// A menu entry that runs its own command when clicked, such as the one managing the profiles.
        /// </summary>
        public ProfileViewModel(ProfileSettings profile, IAppCommonServices services, RelayCommand clickCommand)
            : this(profile, services)
        {
            this.ClickCommand = clickCommand;
        }

        /// <summary>
        /// Makes this profile the current one.
        /// </summary>
        public RelayCommand ClickCommand { get; }

        public string Id { get; }

        public string Title { get; set; }

        public bool IsCurrent => this.settings.CurrentProfile == this.Id;

        public ProfileSettings GetSettings()
        {
            return this.settings.GetProfileSetting(this.Id);
        }
    }
}
