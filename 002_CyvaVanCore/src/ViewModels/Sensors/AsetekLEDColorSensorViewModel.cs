/*
 * Shows and edits the LED settings of a liquid cooler, stored in AppSettings under this sensor's
 * InstanceKey. The Dialog properties are working copies that leave stored settings untouched until
 * a save. ResetDialogData copies the stored values into them, and SaveDialogData builds a fresh
 * LiquidCoolerSettings from them and stores it. The high-temperature limit is converted into
 * dialog units when read and converted back when saved. The sensor's Value mirrors the stored main
 * LED color through UpdateValue.
 */
namespace CyvaVan.Core.ViewModels.Sensors
{
    using CyvaVan.Common.Shared.Settings;

    public class AsetekLedColorSensorViewModel : LedColorSensorViewModelBase
    {
        /// <summary>
        /// MinTemperatureCelsius returns this minimum. It is protected so derived classes can reuse
        /// it.
        /// </summary>
        protected const byte AsetekMinTemperatureCelsiusDefault = 21;

        private bool dialogEnableLighting;
        private bool dialogTemperatureWarning;

        private byte dialogTemperatureLimit;

        private RgbColor dialogMainLed;

        private RgbColor dialogAfterLimitValue;

        public AsetekLedColorSensorViewModel(DeviceViewModelBase parent, string sensorName, Services.IAppCommonServices appCommonServices)
            : base(parent, sensorName, appCommonServices)
        {
            // Value is seeded from the stored main LED color before the sensor is registered in
            // the pool.
            this.UpdateValue();

            this.RegisterInPool();
        }

        /// <summary>
        /// Each of these read-only properties calls GetLiquidCooler again, so every read reflects
        /// whatever settings are stored at that moment.
        /// </summary>
        public bool IsLightEnable
        {
            get
            {
                return this.CurrentLedSettings.IsLightEnable;
            }
        }

        public bool IsHighTempEnable
        {
            get
            {
                return this.CurrentLedSettings.IsHighTempEnable;
            }
        }

        public byte HighTemp
        {
            get
            {
                // The stored limit goes through ConvertToDialogTemperature here.
                // CreateSettingsFromCurrentState applies ConvertFromDialogTemperature on save, so
                // the two conversions must stay inverses of each other.
                return this.ConvertToDialogTemperature(this.CurrentLedSettings.HighTemp);
            }
        }

        public RgbColor HighTempWarning
        {
            get
            {
                return this.CurrentLedSettings.HighTempWarning;
            }
        }

        public override RgbColor MainLed
        {
            get
            {
                return this.CurrentLedSettings.MainLed;
            }
        }

        /// <summary>
        /// The getter looks settings up by InstanceKey. The setter stores the object as given, so
        /// the object's own key decides where it lands, and CreateSettingsFromCurrentState builds
        /// it with InstanceKey.
        /// </summary>
        public LiquidCoolerSettings CurrentLedSettings
        {
            get
            {
                return this.AppServices.AppSettings.GetLiquidCooler(this.InstanceKey);
            }

            set
            {
                this.AppServices.AppSettings.SaveLiquidCooler(value);
            }
        }

        /// <summary>
        /// The Dialog properties hold the unsaved edits. Changing them affects neither the stored
        /// settings nor Value until SaveDialogData runs.
        /// </summary>
        public RgbColor DialogMainLed
        {
            get
            {
                return this.dialogMainLed;
            }

            set
            {
                this.Set(ref this.dialogMainLed, value, false);
            }
        }

        public byte DialogTemperatureLimit
        {
            get
            {
                return this.dialogTemperatureLimit;
            }

            set
            {
                this.Set(ref this.dialogTemperatureLimit, value, false);
            }
        }

        public bool DialogTemperatureWarning
        {
            get
            {
                return this.dialogTemperatureWarning;
            }

            set
            {
                this.Set(ref this.dialogTemperatureWarning, value, false);
            }
        }

        public bool DialogEnableLighting
        {
            get
            {
                return this.dialogEnableLighting;
            }

            set
            {
                this.Set(ref this.dialogEnableLighting, value, false);
            }
        }

        public RgbColor DialogAfterLimitValue
        {
            get
            {
                return this.dialogAfterLimitValue;
            }

            set
            {
                this.Set(ref this.dialogAfterLimitValue, value, false);
            }
        }

        /// <summary>
        /// The group is read-only, in contrast to the Coolit fan, which reports ReadWrite.
        /// </summary>
        public override Fans.GroupSupportType GroupSupportType
        {
            get
            {
                return Fans.GroupSupportType.ReadOnly;
            }
        }

        protected override byte MinTemperatureCelsius
        {
            get
            {
                return AsetekMinTemperatureCelsiusDefault;
            }
        }

        public void UpdateValue()
        {
            this.Value = this.MainLed;
        }

        /// <summary>
        /// Throws NullReferenceException if the parent is not an ValvoNiaViewModel, because the
        /// as-cast then yields null.
        /// </summary>
        public override ISensorViewModel GetDefaultGroup()
        {
            return (this.ParentDevice as ValvoNiaViewModel).TemperatureSensor;
        }

        /// <summary>
        /// The base reset runs first, then each dialog field takes its stored counterpart.
        /// DialogTemperatureLimit receives HighTemp, which is already converted to dialog units.
        /// </summary>
        public override void ResetDialogData()
        {
            base.ResetDialogData();
            this.DialogMainLed = this.MainLed;
            this.DialogAfterLimitValue = this.HighTempWarning;
            this.DialogTemperatureLimit = this.HighTemp;
            this.DialogTemperatureWarning = this.IsHighTempEnable;
            this.DialogEnableLighting = this.IsLightEnable;
        }

        /// <summary>
        /// The new settings are stored before base.SaveDialogData runs. This method does not call
        /// UpdateValue itself.
        /// </summary>
        public override void SaveDialogData()
        {
            this.CurrentLedSettings = this.CreateSettingsFromCurrentState();
            base.SaveDialogData();
        }

        /// <summary>
        /// Every save replaces the stored object with a new one. Any LiquidCoolerSettings member
        /// not assigned here keeps whatever default its constructor gives.
        /// </summary>
        private LiquidCoolerSettings CreateSettingsFromCurrentState()
        {
            return new LiquidCoolerSettings(this.InstanceKey)
            {
                MainLed = this.DialogMainLed,
                HighTempWarning = this.DialogAfterLimitValue,
                HighTemp = this.ConvertFromDialogTemperature(this.DialogTemperatureLimit),
                IsHighTempEnable = this.DialogTemperatureWarning,
                IsLightEnable = this.DialogEnableLighting
            };
        }
    }
}
