/*
 * Provides the fan view model for a Coolit device by reusing the Asetek configurable fan curve
 * logic with an RPM speed axis. The constructor swaps the y-axis unit to rpm, and the speed bounds
 * become 500–4000. The chart runs from (0, 0) to (MaxTemperature, 4000). When no custom curve is
 * stored, the Coolit custom set points are used. Only Custom mode yields an editable points
 * collection and an interactive chart; every other mode shows value history. The mode list adds
 * FixedRpm to the inherited choices.
 */
namespace CyvaVan.Core.ViewModels.Coolit
{
    using System.Collections.Generic;
    using System.Linq;

    using CyvaVan.Common.DevicesDefinitions.Coolit;
    using CyvaVan.Common.Shared.Settings;
    using CyvaVan.Core.Services;
    using CyvaVan.Core.Utils;
    using CyvaVan.Core.ViewModels.Sensors;
    using CyvaVan.Core.ViewModels.Sensors.Factories;
    using CyvaVan.Core.ViewModels.Sensors.Fans;

    using global::CyvaVan.Common.Shared.Utils;

    public class CoolitFanSensorViewModel : ConfigurableAsetekFanSensorViewModel, ICoolitSensor
    {
        public CoolitFanSensorViewModel(CoolitSensorID sensorId, DeviceViewModelBase parent, string sensorName, IAppCommonServices appCommonServices)
            : base(parent, sensorName, appCommonServices)
        {
            this.SensorId = sensorId;
            // The base constructor has already set the percent unit key, and this constructor body
            // runs after it, so the rpm key replaces the percent one.
            this.YAxisMeasurementUnitKey = appCommonServices.StringProvider.GetString("MeasurementUnit.rpm");
        }

        public CoolitSensorID SensorId { get; private set; }

        /// <summary>
        /// The base ResetDialogData builds the custom curve from this property. Overriding it makes
        /// a device with no stored curve start from the Coolit custom points instead of the
        /// ValvoNia ones.
        /// </summary>
        public override CoolerCustomModeSettings CustomModeSettings
        {
            get
            {
                var sensor = this.CurrentFanSettings.CustomModeSettings;
                return sensor ?? CoolerCustomModeSettings.CreateFromSetPoints(CoolitCoolerPoints.Custom);
            }
        }

        public override GroupSupportType GroupSupportType
        {
            get { return GroupSupportType.ReadWrite; }
        }

        /// <summary>
        /// These values are RPM, not percentages. The inherited MaxChartValue and MinChartValue
        /// read them, so the speed axis spans 500–4000.
        /// </summary>
        public override int MaxPercentage
        {
            get { return 4000; }
        }

        public override int MinPercentage
        {
            get { return 500; }
        }

        /// <summary>
        /// The corner sits at zero temperature and zero speed, below the 500 minimum, instead of
        /// using (MinTemperature, MinPercentage) as the base does.
        /// </summary>
        public override FanSensorChartDataPoint LeftBottomPoint
        {
            get
            {
                return new FanSensorChartDataPoint(0, 0);
            }
        }

        /// <summary>
        /// MaxTemperature is 100 °C converted to the current temperature type, paired with the 4000
        /// RPM top of the axis.
        /// </summary>
        public override FanSensorChartDataPoint RightTopPoint
        {
            get
            {
                return new FanSensorChartDataPoint(this.MaxTemperature, 4000);
            }
        }

        /// <summary>
        /// Unlike the base, preset modes get no curve here. Only Custom returns the collection that
        /// ResetDialogData built, and any other mode returns null.
        /// </summary>
        public override FanChartSensorPointsCollection DialogPointsCollection
        {
            get
            {
                if (this.DialogFanMode != ConfigurableFanMode.Custom)
                {
                    return null;
                }

                return this.CustomModePointsCollection;
            }
        }

        protected override FanPumpType FanPumpType
        {
            get { return FanPumpType.CoolitFan; }
        }

        /// <summary>
        /// This inverts the base rule, where presets are interactive. Here Custom is the only
        /// interactive mode, and Default, Quiet, Balanced, Performance, Fixed, FixedRpm and Max all
        /// show history.
        /// </summary>
        public override FanChartType CurrentChartType()
        {
            if (this.DialogFanMode != ConfigurableFanMode.Custom)
            {
                return FanChartType.ValueHistory;
            }

            return FanChartType.Interactive;
        }

        public override ISensorViewModel GetDefaultGroup()
        {
            // Returns null when the parent has no temperature sensor; throws if the parent is not
            // a Coolit device.
            return (this.ParentDevice as CoolitDeviceViewModelBase).Sensors.OfType<TemperatureSensorViewModel>().FirstOrDefault();
        }

        /// <summary>
        /// This is the base list with FixedRpm inserted between Fixed and Max. The combobox shows
        /// the entries in list order.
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
                                    new ComboboxItemBase<ConfigurableFanMode>(this.AppServices.StringProvider.GetString("FanModeOptions.FixedRpm"), ConfigurableFanMode.FixedRpm),
                                    new ComboboxItemBase<ConfigurableFanMode>(this.AppServices.StringProvider.GetString("FanModeOptions.Max"), ConfigurableFanMode.Max),
                                };
        }
    }
}
