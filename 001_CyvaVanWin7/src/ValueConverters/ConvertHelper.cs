/*
 * Formats a numeric value to one decimal place, optionally followed by a space and a unit suffix.
 */
namespace CyvaVan.Win7.ValueConverters
{
    using global::System;

    public static class ConvertHelper
    {
        public static string FormatWithSuffix(object value, string suffix)
        {
            var convertedValue = FormatDouble(value);
            return string.Format("{0} {1}", convertedValue, suffix);
        }

        public static string FormatDouble(object value)
        {
            // Any IConvertible value works, e.g. 21.46 with suffix "°C" gives "21.5 °C";
            // formatting follows the current culture.
            return ((double)Convert.ChangeType(value, typeof(double))).ToString("0.0");
        }
    }
}
