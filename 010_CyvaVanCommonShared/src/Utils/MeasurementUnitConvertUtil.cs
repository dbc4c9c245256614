/*
 * Converts between Celsius and Fahrenheit, and between Celsius and a current value using a fixed
 * linear formula.
 */
namespace CyvaVan.Common.Shared.Utils
{
    public static class MeasurementUnitConvertUtil
    {
        public const double FahrenheitScale = 1.8;
        public const double FahrenheitOffset = 32.0;

        /// <summary>
        /// Example: 100 °C × 1.8 + 32 = 212 °F.
        /// </summary>
        public static double ConvertToFahrenheit(double celsius)
        {
            return celsius * FahrenheitScale + FahrenheitOffset;
        }

        public static double ConvertFromFahrenheit(double fahrenheit)
        {
            return (fahrenheit - FahrenheitOffset) / FahrenheitScale;
        }

        public static double ConvertToCurrent(double celcius)
        {
            return 125.0 * (56976.0 - (celcius * 256.0 * 2)) / 65520.0;
        }

        /// <summary>
        /// Exact algebraic inverse of ConvertToCurrent.
        /// </summary>
        public static double ConvertFromCurrent(double current)
        {
            return (56976.0 - (current / 125.0 * 65520.0)) / (512.0);
        }
    }
}
