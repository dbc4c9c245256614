/*
 * Lazily yields every element of a sequence except the last.
 */
using System.Collections.Generic;

namespace CyvaVan.Common.Shared.Extensions
{
    public static class EnumerableExt
    {
        /// <summary>
        /// Holds each element back one step and yields it only when another element follows, so the
        /// final element is never yielded. An empty or one-element source yields nothing. Example:
        /// 1, 2, 3 yields 1, 2.
        /// </summary>
        public static IEnumerable<T> SkipLast<T>(this IEnumerable<T> source)
        {
            var e = source.GetEnumerator();
            bool hasBufferedValue = false;
            T bufferedValue = default(T);
            while (e.MoveNext())
            {
                if (hasBufferedValue)
                {
                    yield return bufferedValue;
                }

                bufferedValue = e.Current;
                hasBufferedValue = true;
            }
        }
    }
}
