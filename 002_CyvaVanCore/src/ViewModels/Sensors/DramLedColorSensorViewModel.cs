/*
 * Shows a single-colour memory LED whose sync-set settings live in the app settings under this
 * sensor's instance key. Opening the dialog copies the stored set into DialogSettings for editing,
 * and saving writes that copy back. Both steps call the base first, which sets the dialog
 * timestamp on open and clears it on save.
 */
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Common.Shared.Settings.Led;
using CyvaVan.Core.Services;

namespace CyvaVan.Core.ViewModels.Sensors
{
    /// <summary>
    /// A single-colour module LED; the dialog edits a copy of its sync set.
    /// </summary>
    public class DramLedColorSensorViewModel : DramBaseLedColorSensorViewModel
    {
        private DramLedSyncSetSettings dialogSettings;

        public DramLedColorSensorViewModel(DeviceViewModelBase parent, string sensorName, IAppCommonServices appServices)
            : base(parent, sensorName, appServices)
        {
            // MainLed is always white here, so the value never changes after this.
            this.Value = this.MainLed;
            this.RegisterInPool();
        }

        public DramLedSyncSetSettings CurrentLedSettings
        {
            // Each read fetches the set from the app settings again; nothing is cached, so Mode
            // reads the store on every call too.
            get { return this.AppServices.AppSettings.GetDramLedSyncSetSettings(this.InstanceKey); }
            set { this.AppServices.AppSettings.SaveDramLedSyncSetSettings(value); }
        }

        public DramLedMode Mode => this.CurrentLedSettings.Mode;

        public DramLedSyncSetSettings DialogSettings
        {
            get { return this.dialogSettings; }
            private set { this.Set(ref this.dialogSettings, value); }
        }

        /// <summary>
        /// The module's LEDs are white.
        /// </summary>
        public override RgbColor MainLed => RgbColor.WhiteColor;

        protected override void InternalResetDialogData()
        {
            base.InternalResetDialogData();
            DramLedSyncSetSettings current = this.CurrentLedSettings;
            // Assigns each property, so dialog edits leave the stored set alone until save, but
            // nothing is cloned.
            this.DialogSettings = new DramLedSyncSetSettings { Sensors = current.Sensors, Mode = current.Mode, Brightness = current.Brightness, Speed = current.Speed, LedSyncDelay = current.LedSyncDelay, LedSpeedDirection = current.LedSpeedDirection, IsSync = current.IsSync };
        }

        protected override void InternalSaveDialogData()
        {
            base.InternalSaveDialogData();
            // DialogSettings stays null until the first reset, so a save before any reset stores
            // nothing.
            if (this.DialogSettings != null)
            {
                this.CurrentLedSettings = this.DialogSettings;
            }
        }
    }
}
