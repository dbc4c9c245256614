/*
 * Formats a double with exactly the given number of decimal places by building a custom format:
 * precision 2 gives "0.00", so 3.14159 becomes "3.14".
 */
using System;

namespace CyvaVan.Win7.ValueConverters.Sensors
{
	public static class DoublePrecisionFormatter
	{
        public static string ToString(Double value, int precision)
        {
            // A negative precision throws ArgumentOutOfRangeException from the String constructor.
            string precisionPrefix = new String('0', precision);
            string formatString = "0." + precisionPrefix;
            return value.ToString(formatString);
        }

        public static string ToString(Double value, int precision, IFormatProvider formatProvider)
        {
            string precisionPrefix = new String('0', precision);
            string formatString = "0." + precisionPrefix;
            return value.ToString(formatString, formatProvider);
        }
	}
}
