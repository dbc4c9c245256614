using System.Collections.ObjectModel;
using System.Linq;
using CyvaVan.Common.DevicesDefinitions.ValvoNia;
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Common.Shared.Utils;

namespace CyvaVan.Core.ViewModels.Sensors.Fans
{
    /// <summary>
    /// The points of one fan curve as the chart shows them; a preset's curve is read-only.
    /// </summary>
    public class FanChartSensorPointsCollection
    {
        public FanChartSensorPointsCollection(CoolerFanProfile.SetPoints points, ConfigurableAsetekFanSensorViewModel owner, bool isReadOnly)
            : this(CoolerCustomModeSettings.CreateFromSetPoints(points), owner, isReadOnly)
        {
        }

        public FanChartSensorPointsCollection(CoolerCustomModeSettings settings, ConfigurableAsetekFanSensorViewModel owner, bool isReadOnly)
        {
            this.Owner = owner;
            this.IsReadonlyMode = isReadOnly;
            this.Points = new ObservableCollection<FanSensorChartDataPoint>(
                settings.Temperatures.Zip(settings.Speeds, (t, s) => new FanSensorChartDataPoint(this.IsCelsius ? t : MeasurementUnitConvertUtil.ConvertToFahrenheit(t), s)));
        }

        public ConfigurableAsetekFanSensorViewModel Owner { get; }

        public bool IsReadonlyMode { get; }

        /// <summary>
        /// Temperatures in the unit the owner shows.
        /// </summary>
        public ObservableCollection<FanSensorChartDataPoint> Points { get; }

        private bool IsCelsius => this.Owner.CurrentTemperatureType == TemperatureType.Celsius;

        /// <summary>
        /// The curve in Celsius, as the settings keep it.
        /// </summary>
        public CoolerCustomModeSettings ToCoolerCustomModeSettings()
        {
            return new CoolerCustomModeSettings
            {
                Temperatures = this.Points.Select(p => this.IsCelsius ? p.Temperature : MeasurementUnitConvertUtil.ConvertFromFahrenheit(p.Temperature)).ToArray(),
                Speeds = this.Points.Select(p => MathUtil.Round(p.Percentage)).ToArray(),
            };
        }
    }
}
