/*
 * Builds dictionaries with one entry per enum value and wraps dictionaries as read-only.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace CyvaVan.Common.Shared.Utils
{
    public static class DictionaryCreator
    {
        /// <summary>
        /// E must be an enum type, or Enum.GetValues throws. creator runs once per distinct value,
        /// so each key gets its own result.
        /// </summary>
        public static Dictionary<E, T> InitializeDictionary<E, T>(Func<T> creator)
        {
            Dictionary<E, T> dictionary = new Dictionary<E, T>();
            foreach (E enumVal in EnumsUtil.GetAllValuesEnum<E>())
            {
                dictionary[enumVal] = creator();
            }
            return dictionary;
        }

        public static Dictionary<E, T> InitializeDictionary<E, T>() where T : new()
        {
            // Value types get default(T), and reference types get a new instance per key through
            // Activator.CreateInstance.
            return InitializeDictionary<E, T>(() =>
            {
                if (typeof(T).IsValueType)
                {
                    return default(T);
                }

                return Activator.CreateInstance<T>();
            });
        }

        /// <summary>
        /// The wrapper reads through to the dictionary, so later changes to it stay visible.
        /// </summary>
        public static ReadOnlyDictionary<TKey, TValue> AsReadOnly<TKey, TValue>(this IDictionary<TKey, TValue> dictionary)
        {
            return new ReadOnlyDictionary<TKey, TValue>(dictionary);
        }
    }
}
