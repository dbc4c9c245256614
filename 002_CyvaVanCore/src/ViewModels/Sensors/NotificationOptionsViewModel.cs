using CyvaVan.Common.Shared.Settings;
using CyvaVan.Core.Services;
using GalaSoft.MvvmLight;
using Newtonsoft.Json;

namespace CyvaVan.Core.ViewModels.Sensors
{
    /// <summary>
    /// The alerts of one sensor as the dialog edits them: limits, and what the service does when
    /// a limit is passed.
    /// </summary>
    public class NotificationOptionsViewModel : ViewModelBase
    {
        private readonly ISensorViewModel owner;
        private readonly IAppCommonServices services;
        private SensorNotificationData settings;

        public NotificationOptionsViewModel(ISensorViewModel owner, IAppCommonServices appCommonServices)
        {
            this.owner = owner;
            this.services = appCommonServices;
        }

        /// <summary>
        /// A copy the dialog edits until it is saved.
        /// </summary>
        public SensorNotificationData Settings
        {
            get { return this.settings; }
            private set { this.Set(ref this.settings, value); }
        }

        public void RestoreFromSettings()
        {
            SensorNotificationData stored = this.services.AppSettings.GetNotificationSettings(this.owner.InstanceKey);
            this.Settings = JsonConvert.DeserializeObject<SensorNotificationData>(JsonConvert.SerializeObject(stored));
        }

        public void SaveToSettings()
        {
            if (this.Settings != null)
            {
                this.services.AppSettings.SaveNotificationSettings(this.Settings);
            }
        }
    }
}
