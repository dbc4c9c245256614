/*
 * Shows a colour memory LED whose sync set is read from and written to the app settings by
 * instance key, and whose value is the set's first colour. Opening the dialog deep-copies the set,
 * and saving writes the copy back and refreshes the value.
 */
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Common.Shared.Settings.Led;
using CyvaVan.Core.Services;
using Newtonsoft.Json;

namespace CyvaVan.Core.ViewModels.Sensors
{
    /// <summary>
    /// A colour module LED; the dialog edits a copy of its sync set.
    /// </summary>
    public class DramLedRgbColorSensorViewModel : DramBaseLedColorSensorViewModel
    {
        private DramLedRgbSyncSetSettings dialogSettings;

        public DramLedRgbColorSensorViewModel(DeviceViewModelBase parent, string sensorName, IAppCommonServices appServices)
            : base(parent, sensorName, appServices)
        {
            this.Value = this.MainLed;
            this.RegisterInPool();
        }

        public DramLedRgbSyncSetSettings CurrentLedSettings
        {
            get { return this.AppServices.AppSettings.GetDramLedRgbSyncSetSettings(this.InstanceKey); }
            set { this.AppServices.AppSettings.SaveDramLedRgbSyncSetSettings(value); }
        }

        public DramLedRgbMode Mode => this.CurrentLedSettings.Mode;

        public DramLedRgbSyncSetSettings DialogSettings
        {
            get { return this.dialogSettings; }
            private set { this.Set(ref this.dialogSettings, value); }
        }

        /// <summary>
        /// The first stored colour, or white when the list is empty: with no colours the LED shows
        /// white.
        /// </summary>
        public override RgbColor MainLed => this.CurrentLedSettings.Colors.Count > 0 ? this.CurrentLedSettings.Colors[0] : RgbColor.WhiteColor;

        protected override void InternalResetDialogData()
        {
            base.InternalResetDialogData();
            // The JSON round trip builds new objects, so the dialog's colour list is not the one
            // read from the settings.
            this.DialogSettings = JsonConvert.DeserializeObject<DramLedRgbSyncSetSettings>(JsonConvert.SerializeObject(this.CurrentLedSettings));
        }

        protected override void InternalSaveDialogData()
        {
            base.InternalSaveDialogData();
            if (this.DialogSettings != null)
            {
                this.CurrentLedSettings = this.DialogSettings;
            }

            // Runs even when nothing was saved; after a save MainLed reads the new first colour.
            this.Value = this.MainLed;
        }
    }
}
