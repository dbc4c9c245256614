/*
 * Computes the padding placed past a chart axis's data range: five percent of a value, but never
 * less than one unit.
 */
namespace CyvaVan.Win7.ValueConverters.Sensors
{
	using System;

	internal static class AxisValueMarginHelper
    {
        public const double MinValue = 1;
        public const double Multer = (5 / 100d);

        public static double GetMargin(double value)
        {
            var result = value * Multer;
            return Math.Max(result, MinValue);
        }

        public static double GetMargin(object[] values, ValueType type)
        {
            var min = (double)values[0];
            var max = (double)values[1];

            var diff = max - min;
            var value = type == ValueType.Min ? min : max;

            // The margin scales with the larger of the data span and the chosen bound; for min 10
            // and max 30, Max gives 30 × 0.05 = 1.5, while Min gives 20 × 0.05 = 1.0.
            return GetMargin(Math.Max(diff, value));
        }

        public enum ValueType
        {
            Min,
            Max,
        }
    }
}
