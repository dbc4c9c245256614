/*
 * Holds a temperature reading that devices send in Celsius, and stores it already converted to the
 * unit the settings choose, so Value reads back in that unit. The constructor applies the saved
 * setting once. Later unit changes go through UnitChange, which rewrites the stored value and the
 * unit key.
 */
using CyvaVan.Common.Shared.Utils;
using CyvaVan.Core.Services;

namespace CyvaVan.Core.ViewModels.Sensors
{
    /// <summary>
    /// Devices report temperatures in Celsius; the value shows in the unit the settings choose.
    /// </summary>
    public class TemperatureSensorViewModel : FloatValueSensorViewModelBase
    {
        public const string CelsiusKey = "MeasurementUnit.Celsius";
        public const string FahrenheitKey = "MeasurementUnit.Fahrenheit";

        private bool isCelsius = true;

        public TemperatureSensorViewModel(DeviceViewModelBase parent, string sensorName, IAppCommonServices appServices, int orderNumber = -1)
            : base(parent, CelsiusKey, sensorName, appServices, orderNumber)
        {
            // Because isCelsius starts true, a Fahrenheit setting here flips the flag and sets
            // FahrenheitKey, while a Celsius setting only sets CelsiusKey again.
            this.UnitChange(appServices.AppSettings.ClinkSettings.IsInCelcius);
        }

        public bool IsCelsius => this.isCelsius;

        public override string TypeLabel => this.AppServices.StringProvider.GetString("SensorLabel.Temperature");

        /// <summary>
        /// Set in Celsius; reads in the shown unit.
        /// </summary>
        public override double Value
        {
            get { return base.Value; }
            // For 25 °C with Fahrenheit shown, the stored value is ConvertToFahrenheit(25).
            set { base.Value = this.isCelsius ? value : MeasurementUnitConvertUtil.ConvertToFahrenheit(value); }
        }

        /// <summary>
        /// Shows the value in the given unit from now on.
        /// </summary>
        public virtual void UnitChange(bool isCelsiusFormat)
        {
            if (this.isCelsius != isCelsiusFormat)
            {
                this.isCelsius = isCelsiusFormat;
                this.ConvertValue(shown => isCelsiusFormat ? MeasurementUnitConvertUtil.ConvertFromFahrenheit(shown) : shown);
            }

            // This runs on every call, even when the unit did not change.
            this.MeasurementUnitKey = isCelsiusFormat ? CelsiusKey : FahrenheitKey;
        }

        public virtual double ConvertFromDeviceDataFormat(double value)
        {
            return this.isCelsius ? value : MeasurementUnitConvertUtil.ConvertToFahrenheit(value);
        }

        /// <summary>
        /// This is the inverse of ConvertFromDeviceDataFormat; both return the value unchanged
        /// while Celsius is shown.
        /// </summary>
        public virtual double ConvertToDeviceDataFormat(double value)
        {
            return this.isCelsius ? value : MeasurementUnitConvertUtil.ConvertFromFahrenheit(value);
        }
    }
}
