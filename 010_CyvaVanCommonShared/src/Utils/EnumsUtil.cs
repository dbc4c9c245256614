/*
 * Extension helpers for converting between enums and ints and for enumerating enum values.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CyvaVan.Common.Shared.Utils
{
    public static class EnumsUtil
    {
        public static int GetIntCode(this IConvertible value)
        {
            return (int)Convert.ChangeType(value, typeof(int));
        }

        /// <summary>
        /// Enum.ToObject does not validate its input, so an int with no matching member still
        /// yields a value of T.
        /// </summary>
        public static T ConverToEnum<T>(this int value) where T: struct, IConvertible
        {
            return (T)Enum.ToObject(typeof(T), value);
        }

        public static IEnumerable<T> GetAllValuesEnum<T>()
        {
            // Distinct drops aliases, so members that share one underlying value appear only once.
            return Enum.GetValues(typeof(T)).Cast<T>().Distinct();
        }

        public static void ForEachEnumValue<T>(Action<T> action)
        {
            foreach (T val in EnumsUtil.GetAllValuesEnum<T>())
            {
                action.Invoke(val);
            }
        }

        /// <summary>
        /// Ignores the value of the receiver and returns the largest declared member of T, compared
        /// by underlying value.
        /// </summary>
        public static T GetMaxValue<T>(this T value) where T : IConvertible, IComparable, IFormattable
        {
            return Enum.GetValues(typeof(T)).Cast<T>().Max();
        }
    }
}
