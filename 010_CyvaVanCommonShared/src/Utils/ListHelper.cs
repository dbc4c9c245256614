/*
 * Small generic list helpers.
 */
using System;
using System.Collections.Generic;

namespace CyvaVan.Common.Shared.Utils
{
    public static class ListHelper<T>
    {
        public static List<T> Create()
        {
            return new List<T>();
        }

        /// <summary>
        /// Replaces only the first item that matches comparer; with no match, the item is appended.
        /// </summary>
        public static void AddOrUpdate(List<T> collection, T item, Predicate<T> comparer)
        {
            var index = collection.FindIndex(comparer);
            if (index < 0)
            {
                collection.Add(item);
                return;
            }

            collection[index] = item;
        }
    }
}
