/*
 * The saved settings sit in the app settings under this sensor's instance key and are fetched
 * again on every property read. The shown value is the main LED colour. InternalResetDialogData
 * makes a JSON round-trip copy for the dialog, and InternalSaveDialogData writes that copy back
 * and refreshes the value. The dialog properties depend on a reset having run first.
 */
using System.Collections.Generic;
using CyvaVan.Common.DevicesDefinitions.ValvoNia;
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Common.Shared.Settings.Led;
using CyvaVan.Core.Services;
using CyvaVan.Core.ViewModels.Sensors.Factories;
using Newtonsoft.Json;

namespace CyvaVan.Core.ViewModels.Sensors
{
    /// <summary>
    /// The lit head of a Pro cooler. The dialog edits a copy of the saved settings.
    /// </summary>
    public class AsetekProLedColorSensorViewModel : LedColorSensorViewModelBase, IAsetekProSensor
    {
        /// <summary>
        /// Null until the dialog is first reset.
        /// </summary>
        private AsetekProLedColorSensorSettings dialogSettings;

        public AsetekProLedColorSensorViewModel(AsetekProSensorID sensorId, DeviceViewModelBase parent, string sensorName, IAppCommonServices appServices)
            : base(parent, sensorName, appServices)
        {
            this.SensorId = sensorId;
            // The value is set from the saved settings at construction, before the sensor is
            // registered in the pool.
            this.UpdateValue();
            this.RegisterInPool();
        }

        public AsetekProSensorID SensorId { get; }

        public AsetekProLedColorSensorSettings CurrentSettings
        {
            // Mode, Colors, NumberOfColors, TempModeColors and SpeedMode all read through this
            // fetch.
            get { return this.AppServices.AppSettings.GetAsetekProLedColorSensorSettings(this.InstanceKey); }
            set { this.AppServices.AppSettings.SaveAsetekProLedColorSensorSettings(value); }
        }

        public AsetekProLedMode Mode => this.CurrentSettings.Mode;

        public List<RgbColor> Colors => this.CurrentSettings.Colors;

        public byte NumberOfColors => this.CurrentSettings.NumberOfColors;

        public List<RgbColor> TempModeColors => this.CurrentSettings.TempModeColors;

        public ValvoNiaProSpeedMode SpeedMode => this.CurrentSettings.SpeedMode;

        /// <summary>
        /// Static mode or an empty colour list shows the single colour; otherwise the first colour
        /// of the list is shown.
        /// </summary>
        public override RgbColor MainLed => this.Mode == AsetekProLedMode.Static || this.Colors.Count == 0 ? this.CurrentSettings.SingleColor : this.Colors[0];

        public AsetekProLedColorSensorSettings DialogSettings
        {
            get { return this.dialogSettings; }
            private set { this.Set(ref this.dialogSettings, value); }
        }

        /// <summary>
        /// The number of colours the edited mode cycles through.
        /// </summary>
        public int DialogNumberOfColors
        {
            // This reads the dialog copy, so it depends on InternalResetDialogData having run.
            get { return this.DialogSettings.NumberOfColors; }
            set
            {
                // The cast wraps in an unchecked context, so 258 is stored as 2.
                this.DialogSettings.NumberOfColors = (byte)value;
                // With no argument, the caller's member name is used, so the notice is for
                // DialogNumberOfColors.
                this.RaisePropertyChanged();
            }
        }

        public void UpdateValue()
        {
            this.Value = this.MainLed;
        }

        protected override void InternalResetDialogData()
        {
            base.InternalResetDialogData();
            // Serializing and then deserializing gives a separate deep copy, so dialog edits leave
            // the saved settings untouched until the save.
            this.DialogSettings = JsonConvert.DeserializeObject<AsetekProLedColorSensorSettings>(JsonConvert.SerializeObject(this.CurrentSettings));
        }

        protected override void InternalSaveDialogData()
        {
            base.InternalSaveDialogData();
            if (this.DialogSettings != null)
            {
                // Skipped if the dialog was never reset.
                this.CurrentSettings = this.DialogSettings;
            }

            // The value is refreshed even when nothing was written.
            this.UpdateValue();
        }
    }
}
