/*
 * Returns true for the same type or a subclass; implemented interfaces do not count.
 */
using System;

namespace CyvaVan.Common.Shared.Utils
{
    public static class TypesUtil
    {
        public static Boolean IsSameOrDerived(this Type tp, Type other)
        {
            return tp.Equals(other) || tp.IsSubclassOf(other);
        }
    }
}
