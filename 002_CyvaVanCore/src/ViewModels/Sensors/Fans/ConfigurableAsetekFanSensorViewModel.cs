/*
 * Models a pump or fan speed curve in which temperature maps to speed percentage. The temperature
 * axis is 20–100 °C, shown in the user's unit, and the speed axis is 25–100 percent. Preset modes
 * map to fixed ValvoNia point sets, built anew on each access. Custom mode uses one editable
 * collection that ResetDialogData rebuilds from stored settings, or from the defaults, and that
 * CreateSettingsFromCurrentState writes back. The dialog mode also picks the chart type. Virtual
 * bounds and defaults let subclasses such as the Coolit fan change the axes without touching this
 * flow.
 */
namespace CyvaVan.Core.ViewModels.Sensors.Fans
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;

    using CyvaVan.Common.DevicesDefinitions.ValvoNia;
    using CyvaVan.Common.Shared.Settings;
    using CyvaVan.Common.Shared.Utils;
    using CyvaVan.Core.Services;
    using CyvaVan.Core.Utils;

    public class ConfigurableAsetekFanSensorViewModel : ConfigurableFanSensorViewModel, IDoubleChartFanModel
    {
        /// <summary>
        /// This stays null until ResetDialogData runs. Custom mode returns it as is, and
        /// CreateSettingsFromCurrentState dereferences it, so a reset must come before a save.
        /// </summary>
        private FanChartSensorPointsCollection customModePointsCollection;

        private TemperatureType currentTemperatureType;

        private string yaxisUnit;

        public ConfigurableAsetekFanSensorViewModel(DeviceViewModelBase parent, string sensorName, IAppCommonServices appCommonServices)
            : base(parent, sensorName, appCommonServices)
        {
            // The temperature type is set first, because MinTemperature and MaxTemperature convert
            // according to it.
            this.SetCurrentTemperatureType(appCommonServices.AppSettings.ClinkSettings.IsInCelcius);
            this.YAxisMeasurementUnitKey = appCommonServices.StringProvider.GetString("MeasurementUnit.Percent");
            this.RegisterInPool();
        }

        /// <summary>
        /// When no custom curve is stored, the ValvoNia custom set points supply the starting
        /// curve.
        /// </summary>
        public virtual CoolerCustomModeSettings CustomModeSettings
        {
            get
            {
                var sensor = this.CurrentFanSettings.CustomModeSettings;
                return sensor ?? CoolerCustomModeSettings.CreateFromSetPoints(ValvoNiaPoints.Custom);
            }
        }

        public string YAxisMeasurementUnitKey
        {
            get
            {
                return this.yaxisUnit;
            }

            set
            {
                this.Set(ref this.yaxisUnit, value, false);
            }
        }

        public TemperatureType CurrentTemperatureType
        {
            get
            {
                return this.currentTemperatureType;
            }

            set
            {
                this.Set(ref this.currentTemperatureType, value, false);
            }
        }

        /// <summary>
        /// In Celsius mode this is 20. In Fahrenheit mode it is 20 °C converted and rounded to an
        /// int by ConvertToCurrentTemperatureValue.
        /// </summary>
        public virtual int MinTemperature
        {
            get { return this.ConvertToCurrentTemperatureValue(20); }
        }

        public virtual int MaxTemperature
        {
            get { return this.ConvertToCurrentTemperatureValue(100); }
        }

        /// <summary>
        /// These values set the curve's speed limits and, through MinChartValue and MaxChartValue,
        /// the chart axis.
        /// </summary>
        public virtual int MinPercentage
        {
            get { return 25; }
        }

        public virtual int MaxPercentage
        {
            get { return 100; }
        }

        /// <summary>
        /// The range of the curve chart's speed axis.
        /// </summary>
        public virtual int MaxChartValue => this.MaxPercentage;

        /// <summary>
        /// Because this follows MinPercentage, an override of MinPercentage also moves the axis.
        /// </summary>
        public virtual int MinChartValue => this.MinPercentage;

        /// <summary>
        /// The two corner points span the full temperature and speed ranges above, for example (20,
        /// 25) and (100, 100) in Celsius mode.
        /// </summary>
        public virtual FanSensorChartDataPoint LeftBottomPoint
        {
            get
            {
                return new FanSensorChartDataPoint(this.MinTemperature, this.MinPercentage);
            }
        }

        public virtual FanSensorChartDataPoint RightTopPoint
        {
            get
            {
                return new FanSensorChartDataPoint(this.MaxTemperature, this.MaxPercentage);
            }
        }

        public override GroupSupportType GroupSupportType
        {
            get { return GroupSupportType.ReadOnly; }
        }

        /// <summary>
        /// Each get for a preset builds a new collection, so edits to it are not kept. Custom
        /// returns the single stored instance, which keeps edits across gets. Fixed, FixedRpm and
        /// Max have no curve and get null.
        /// </summary>
        public virtual FanChartSensorPointsCollection DialogPointsCollection
        {
            get
            {

                switch (this.DialogFanMode)
                {
                    case ConfigurableFanMode.Default:
                        return new FanChartSensorPointsCollection(ValvoNiaPoints.Default, this, true);

                    case ConfigurableFanMode.Quiet:
                        return new FanChartSensorPointsCollection(ValvoNiaPoints.Quiet, this, true);

                    case ConfigurableFanMode.Balanced:
                        return new FanChartSensorPointsCollection(ValvoNiaPoints.Balanced, this, true);

                    case ConfigurableFanMode.Performance:
                        return new FanChartSensorPointsCollection(ValvoNiaPoints.Performance, this, true);

                    case ConfigurableFanMode.Custom:
                        return this.customModePointsCollection;

                    default:
                        return null;
                }
            }
        }

        /// <summary>
        /// This protected accessor lets subclasses such as the Coolit fan return the custom curve
        /// from their own DialogPointsCollection.
        /// </summary>
        protected FanChartSensorPointsCollection CustomModePointsCollection
        {
            get
            {
                return this.customModePointsCollection;
            }

            set
            {
                this.customModePointsCollection = value;
            }
        }

        protected override FanPumpType FanPumpType
        {
            get { return FanPumpType.Pump; }
        }

        /// <summary>
        /// The as-cast yields null for a parent that is not a ValvoNiaViewModel, and the member
        /// access then throws.
        /// </summary>
        public override ISensorViewModel GetDefaultGroup()
        {
            return (this.ParentDevice as ValvoNiaViewModel).TemperatureSensor;
        }

        /// <summary>
        /// Rebuilding from stored settings discards unsaved curve edits. The collection exists
        /// before base.ResetDialogData runs.
        /// </summary>
        public override void ResetDialogData()
        {
            this.customModePointsCollection = new FanChartSensorPointsCollection(this.CustomModeSettings, this, false);
            base.ResetDialogData();
        }

        /// <summary>
        /// Changing the type changes what MinTemperature, MaxTemperature and the corner points
        /// return on their next read.
        /// </summary>
        public void SetCurrentTemperatureType(bool isCelsius)
        {
            this.CurrentTemperatureType = isCelsius ? TemperatureType.Celsius : TemperatureType.Fahrenheit;
        }

        /// <summary>
        /// Only modes without a curve (Fixed, FixedRpm and Max) show value history. Default, Quiet,
        /// Balanced, Performance and Custom are interactive.
        /// </summary>
        public virtual FanChartType CurrentChartType()
        {
            if (this.DialogFanMode == ConfigurableFanMode.Fixed || this.DialogFanMode == ConfigurableFanMode.FixedRpm || this.DialogFanMode == ConfigurableFanMode.Max)
            {
                return FanChartType.ValueHistory;
            }

            return FanChartType.Interactive;
        }

        /// <summary>
        /// The custom curve is written back whichever mode is selected, so a user's custom points
        /// survive switching to a preset and saving.
        /// </summary>
        protected override ConfigurableFanSetting CreateSettingsFromCurrentState()
        {
            var fanSettings = base.CreateSettingsFromCurrentState();
            fanSettings.CustomModeSettings = this.customModePointsCollection.ToCoolerCustomModeSettings();

            return fanSettings;
        }

        /// <summary>
        /// There are seven modes in display order, with no FixedRpm entry.
        /// </summary>
        protected override void FillFanModes()
        {
            this.FanModes = new List<ComboboxItemBase<ConfigurableFanMode>>
            {
                new ComboboxItemBase<ConfigurableFanMode>(this.AppServices.StringProvider.GetString("FanModeOptions.Default"), ConfigurableFanMode.Default),
                new ComboboxItemBase<ConfigurableFanMode>(this.AppServices.StringProvider.GetString("FanModeOptions.Quiet"), ConfigurableFanMode.Quiet),
                new ComboboxItemBase<ConfigurableFanMode>(this.AppServices.StringProvider.GetString("FanModeOptions.Balanced"), ConfigurableFanMode.Balanced),
                new ComboboxItemBase<ConfigurableFanMode>(this.AppServices.StringProvider.GetString("FanModeOptions.Performance"), ConfigurableFanMode.Performance),
                new ComboboxItemBase<ConfigurableFanMode>(this.AppServices.StringProvider.GetString("FanModeOptions.Custom"), ConfigurableFanMode.Custom),
                new ComboboxItemBase<ConfigurableFanMode>(this.AppServices.StringProvider.GetString("FanModeOptions.Fixed"), ConfigurableFanMode.Fixed),
                new ComboboxItemBase<ConfigurableFanMode>(this.AppServices.StringProvider.GetString("FanModeOptions.Max"), ConfigurableFanMode.Max),
            };
        }

        /// <summary>
        /// Celsius input passes through unchanged before rounding. For example, a Celsius value of
        /// 100 yields 100. Otherwise the value is converted to Fahrenheit first, then
        /// MathUtil.Round gives the int.
        /// </summary>
        private int ConvertToCurrentTemperatureValue(double celsiusValue)
        {
            var temperature = this.CurrentTemperatureType == TemperatureType.Celsius
                                  ? celsiusValue
                                  : MeasurementUnitConvertUtil.ConvertToFahrenheit(celsiusValue);
            return MathUtil.Round(temperature);
        }
    }
}
