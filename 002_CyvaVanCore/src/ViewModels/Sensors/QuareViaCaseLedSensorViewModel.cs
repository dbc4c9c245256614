/*
 * Edits the case LED settings, which AppSettings stores as one object fetched without any key.
 * Every instance of this view model therefore reads and writes the same mode, color, brightness
 * and interval. The sensor type, fixed at construction, decides the displayed color: Channel0
 * shows the stored color, and other types show the fixed blue UI color. Dialog fields are copied
 * from settings on reset and saved back as a new settings object. After a save, Value is refreshed
 * and change notifications are raised for the computed properties.
 */
namespace CyvaVan.Core.ViewModels.Sensors
{
    using System.Collections.Generic;

    using CyvaVan.Common.DevicesDefinitions.QuareViaCase;
    using CyvaVan.Common.Shared.Settings;
    using CyvaVan.Common.Shared.Settings.Led;
    using CyvaVan.Core.Services;
    using CyvaVan.Core.Utils;
    using CyvaVan.Core.ViewModels.Sensors.Fans;
    using CyvaVan.Module.QuareVia;

    public class QuareViaCaseLedSensorViewModel : LedColorSensorViewModelBase
    {
        private QuareViaCaseLedMode dialogMode;
        private int dialogBrightness;
        private int dialogInterval;
        private RgbColor dialogColor;
        /// <summary>
        /// This is set only in the constructor and exposed read-only through SensorType.
        /// </summary>
        private QuareViaCaseSensorType sensorType;

        public QuareViaCaseLedSensorViewModel(DeviceViewModelBase parent, string sensorName, IAppCommonServices appCommonServices, QuareViaCaseSensorType sensorType) : base(parent, sensorName, appCommonServices)
        {
            this.sensorType = sensorType;

            // The combobox offers Static and Breathing in this order.
            this.Modes = new List<ComboboxItemBase<QuareViaCaseLedMode>>
            {
                new ComboboxItemBase<QuareViaCaseLedMode>(this.AppServices.StringProvider.GetString("QuareViaCaseLedMode.Static"), QuareViaCaseLedMode.Static),
                new ComboboxItemBase<QuareViaCaseLedMode>(this.AppServices.StringProvider.GetString("QuareViaCaseLedMode.Breathing"), QuareViaCaseLedMode.Breathing)
            };

            // Value starts as MainLed, which already depends on sensorType assigned above.
            this.UpdateValue();
        }

        public QuareViaCaseSensorType SensorType
        {
            get { return this.sensorType; }
        }

        public override RgbColor MainLed
        {
            get
            {
                // For example, a sensor that is not Channel0 shows blue even when the stored Color
                // is red.
                if (this.sensorType != QuareViaCaseSensorType.Channel0)
                {
                    // all other LEDs are always blue
                    return QuareViaBlueColor.UI_COLOR;
                }

                return this.Color;
            }
        }

        /// <summary>
        /// Each read of Mode, Color, Brightness or Interval goes through this getter and fetches
        /// the shared settings again.
        /// </summary>
        public QuareViaCaseLedSettings CurrentLedSettings
        {
            get { return this.AppServices.AppSettings.GetQuareViaCaseLedSettings(); }

            set { this.AppServices.AppSettings.SaveQuareViaCaseLedSettings(value); }
        }

        public QuareViaCaseLedMode Mode
        {
            get { return this.CurrentLedSettings.Mode; }
        }

        public RgbColor Color
        {
            get { return this.CurrentLedSettings.Color; }
        }

        public int Brightness
        {
            get { return this.CurrentLedSettings.Brightness; }
        }

        public int Interval
        {
            get { return this.CurrentLedSettings.Interval; }
        }

        public QuareViaCaseLedMode DialogMode
        {
            get { return this.dialogMode; }

            set { this.Set(ref this.dialogMode, value, false); }
        }

        public RgbColor DialogColor
        {
            get { return this.dialogColor; }

            set { this.Set(ref this.dialogColor, value, false); }
        }

        public int DialogBrightness
        {
            get { return this.dialogBrightness; }

            set { this.Set(ref this.dialogBrightness, value, false); }
        }

        public int DialogInterval
        {
            get { return this.dialogInterval; }

            set { this.Set(ref this.dialogInterval, value, false); }
        }

        public List<ComboboxItemBase<QuareViaCaseLedMode>> Modes { get; set; }

        /// <summary>
        /// UpdateValue must follow the store, because MainLed reads Color from the newly stored
        /// settings. Calling it earlier would leave Value holding the previous color.
        /// </summary>
        public override void SaveDialogData()
        {
            base.SaveDialogData();

            this.CurrentLedSettings = this.CreateSettingsFromCurrentState();

            this.UpdateValue();

             this.RaiseProperties();
        }

        /// <summary>
        /// Mode, Color, Brightness, Interval and MainLed have no backing fields and read settings
        /// directly. A save cannot raise their notifications on its own, so this raises them
        /// explicitly.
        /// </summary>
        private void RaiseProperties()
        {
            this.RaisePropertyChanged(() => this.MainLed);
            this.RaisePropertyChanged(() => this.Color);
            this.RaisePropertyChanged(() => this.Brightness);
            this.RaisePropertyChanged(() => this.Interval);
            this.RaisePropertyChanged(() => this.Mode);
            this.RaisePropertyChanged(() => this.SensorType);
        }

        /// <summary>
        /// The base reset runs first, then each dialog field takes its stored value, discarding
        /// unsaved edits.
        /// </summary>
        public override void ResetDialogData()
        {
            base.ResetDialogData();

            this.DialogMode = this.Mode;
            this.DialogBrightness = this.Brightness;
            this.DialogInterval = this.Interval;
            this.DialogColor = this.Color;
        }

        /// <summary>
        /// The object is built fresh, so any settings member not assigned here keeps its default.
        /// Being virtual, it lets subclasses change what gets stored.
        /// </summary>
        protected virtual QuareViaCaseLedSettings CreateSettingsFromCurrentState()
        {
            return new QuareViaCaseLedSettings
                   {
                        Mode = this.DialogMode,
                        Brightness = this.DialogBrightness,
                        Interval = this.DialogInterval,
                        Color = this.DialogColor
                   };
        }

        /// <summary>
        /// Value takes MainLed, so it is the stored color on Channel0 and the fixed blue elsewhere.
        /// </summary>
        public void UpdateValue()
        {
            this.Value = this.MainLed;
        }
    }
}
