namespace CyvaVan.Core.ViewModels.Sensors
{
    using CyvaVan.Common.Shared;
    using CyvaVan.Common.Shared.DataSerialization;
    using CyvaVan.Common.Shared.Settings;
    using CyvaVan.Common.Shared.Utils;
    using CyvaVan.Core.Services;
    using static CyvaVan.Common.Shared.Utils.MeasurementUnitConvertUtil;

    /// <summary>
    /// Base class for LED color sensor view model.
    /// </summary>
    public abstract class LedColorSensorViewModelBase : AlertStateNotifiableSensorViewModel<RgbColor>
    {
        /// <summary>
        /// Limits are stored in Celsius as bytes, so any override must also stay within 0–255 °C.
        /// </summary>
        protected const byte MinTemperatureCelsiusDefault = 0;
        protected const byte MaxTemperatureCelsiusDefault = 100;

        /// <summary>
        /// Initializes a new instance of the <see cref="LEDColorSensorViewModelBase"/> class.
        /// </summary>
        /// <param name="parentDevice">The parent virtual device.</param>
        /// <param name="sensorName">The sensor name.</param>
        /// <param name="appServices">The application services.</param>
        /// <param name="orderNumber">The order number.</param>
        public LedColorSensorViewModelBase(
            DeviceViewModelBase parentDevice,
            string sensorName,
            IAppCommonServices appServices,
            int orderNumber = -1) :
            base(parentDevice, string.Empty, sensorName, appServices, orderNumber)
        {
        }

        /// <summary>
        /// Gets the current temperature type depending on ClinkSettings.
        /// </summary>
        public TemperatureType CurrentTemperatureType
        {
            get
            {
                // The unit is read from settings on every access. A settings change therefore
                // shows up the next time MinTemperature or MaxTemperature is read.
                if (AppServices.AppSettings.ClinkSettings.IsInCelcius)
                {
                    return TemperatureType.Celsius;
                }
                else
                {
                    return TemperatureType.Fahrenheit;
                }
            }
        }

        /// <summary>
        /// Gets the main LED color.
        /// </summary>
        public abstract RgbColor MainLed { get; }

        /// <summary>
        /// Gets the minimum temperature. (Converted depending on current temperature type)
        /// </summary>
        public byte MinTemperature
        {
            // In Fahrenheit mode, the default limits of 0 °C and 100 °C are shown as 32 and 212.
            get { return ConvertToDialogTemperature(MinTemperatureCelsius); }
        }

        /// <summary>
        /// Gets the maximum temperature. (Converted depending on current temperature type)
        /// </summary>
        public byte MaxTemperature
        {
            get { return ConvertToDialogTemperature(MaxTemperatureCelsius); }
        }

        /// <summary>
        /// Gets the minimum temperature in celsius.
        /// </summary>
        protected virtual byte MinTemperatureCelsius
        {
            // Subclasses override these in Celsius. Conversion to the display unit is applied by
            // MinTemperature and MaxTemperature.
            get { return MinTemperatureCelsiusDefault; }
        }

        /// <summary>
        /// Gets the maximum temperature in celsius.
        /// </summary>
        protected virtual byte MaxTemperatureCelsius
        {
            get { return MaxTemperatureCelsiusDefault; }
        }

        /// <summary>
        /// Converts a temperature in celsius to a temperature in the application unit.
        /// </summary>
        /// <param name="celsius">Temperature in celsius.</param>
        /// <returns>Temperature in application unit.</returns>
        protected byte ConvertToDialogTemperature(double celsius)
        {
            // If the unit matches neither case, the value stays 0.
            double value = 0;
            switch (CurrentTemperatureType)
            {
                case TemperatureType.Celsius:
                    value = celsius;
                    break;
                case TemperatureType.Fahrenheit:
                    value = ConvertToFahrenheit(celsius);
                    break;
            }

            // Rounding makes the round trip inexact. For example, 37 °C becomes 98.6 °F, shown as
            // 99, which converts back to about 37.2 °C.
            return MathUtil.RoundToByte(value);
        }

        /// <summary>
        /// Converts a temperature in the application unit to celsius.
        /// </summary>
        /// <param name="value">The temperature in application unit.</param>
        /// <returns>Temperature in celsius.</returns>
        protected double ConvertFromDialogTemperature(double value)
        {
            // This returns an unrounded double, unlike ConvertToDialogTemperature, which rounds to
            // a byte.
            switch (CurrentTemperatureType)
            {
                case TemperatureType.Celsius:
                    return value;
                case TemperatureType.Fahrenheit:
                    return ConvertFromFahrenheit(value);
            }

            // This is reached only for a unit other than Celsius or Fahrenheit.
            // CurrentTemperatureType never returns such a value.
            return 0;
        }
    }
}
