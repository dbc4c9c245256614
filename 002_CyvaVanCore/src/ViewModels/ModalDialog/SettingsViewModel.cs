/*
 * Edits the program settings on copies. ResetDialogProperties loads a detached copy of
 * ClinkSettings plus the log folder and interval, and the view edits them. Save writes them back,
 * passes the side effects on to the logging service, temperature sensors and system start-up, then
 * loads fresh copies.
 */
using System.Linq;
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Core.Services;
using CyvaVan.Core.ViewModels.Sensors;
using GalaSoft.MvvmLight;
using Newtonsoft.Json;
using Ninject;

namespace CyvaVan.Core.ViewModels.ModalDialog
{
    /// <summary>
    /// The program's settings; the dialog edits copies until Save.
    /// </summary>
    public class SettingsViewModel : ViewModelBase
    {
        private readonly IAppCommonServices services;
        private ClinkSettings dialogSettings;
        private string dialogLoggingFolder;
        private int dialogLoggingInterval;

        public SettingsViewModel(IAppCommonServices services)
        {
            this.services = services;
            this.ResetDialogProperties();
        }

        public ClinkSettings DialogSettings
        {
            get { return this.dialogSettings; }
            private set { this.Set(ref this.dialogSettings, value); }
        }

        public string DialogLoggingFolder
        {
            get { return this.dialogLoggingFolder; }
            set { this.Set(ref this.dialogLoggingFolder, value); }
        }

        public int DialogLoggingInterval
        {
            get { return this.dialogLoggingInterval; }
            set { this.Set(ref this.dialogLoggingInterval, value); }
        }

        public void ResetDialogProperties()
        {
            IAppSettings settings = this.services.AppSettings;
            // A JSON round trip makes a deep copy, so edits do not reach the live settings before
            // Save; members that Json.NET does not serialize come back at their defaults.
            this.DialogSettings = JsonConvert.DeserializeObject<ClinkSettings>(JsonConvert.SerializeObject(settings.ClinkSettings));
            this.DialogLoggingFolder = settings.LogFilePath;
            this.DialogLoggingInterval = settings.LoggingInterval;
        }

        /// <summary>
        /// A new temperature unit shows on every temperature at once; a new start-up choice goes
        /// to the system.
        /// </summary>
        public void Save()
        {
            IAppSettings settings = this.services.AppSettings;
            // The old object is kept so Save can detect which values changed.
            ClinkSettings old = settings.ClinkSettings;
            // The dialog's copy itself becomes the live settings object.
            settings.ClinkSettings = this.DialogSettings;
            settings.LogFilePath = this.DialogLoggingFolder;
            settings.LoggingInterval = this.DialogLoggingInterval;
            (ViewModelLocator.Container.TryGet(typeof(ILoggingService)) as ILoggingService)?.UpdateSettings();
            // Each temperature sensor is told the new unit only when it changed.
            if (old.IsInCelcius != this.DialogSettings.IsInCelcius)
            {
                foreach (TemperatureSensorViewModel temperature in SensorViewModelPool.Instance.Sensors.Data.OfType<TemperatureSensorViewModel>())
                {
                    temperature.UnitChange(this.DialogSettings.IsInCelcius);
                }
            }

            if (old.RunAtWindowsStartUp != this.DialogSettings.RunAtWindowsStartUp)
            {
                // This runs only when the choice changed, and is skipped when Utils is null.
                this.services.Utils?.SetupApplicationRunAtStartup(this.DialogSettings.RunAtWindowsStartUp);
            }

            // A fresh copy is loaded so later edits do not change the object just stored in
            // settings.
            this.ResetDialogProperties();
        }
    }
}
