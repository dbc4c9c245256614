/*
 * Rounding helpers, plus min and max functions that fall back to the new value when there is no
 * previous one.
 */
using System;

namespace CyvaVan.Common.Shared.Utils
{
    public static class MathUtil
    {
        /// <summary>
        /// Without a previous value, oldValue is ignored and newValue is returned, so an
        /// uninitialised old value never wins.
        /// </summary>
        public static Double ConditionalMin(Double oldValue, Double newValue, bool hasPreviousValue)
        {
            if (hasPreviousValue)
            {
                return Math.Min(oldValue, newValue);
            }

            return newValue;
        }

        public static Double ConditionalMax(Double oldValue, Double newValue, bool hasPreviousValue)
        {
            if (hasPreviousValue)
            {
                return Math.Max(oldValue, newValue);
            }

            return newValue;
        }

        public static Int32 Round(Double value)
        {
            // Math.Round sends ties to even: 2.5 gives 2 and 3.5 gives 4.
            return (Int32)Math.Round(value);
        }

        public static byte RoundToByte(double value)
        {
            return (byte)MathUtil.Round(value);
        }
    }
}
