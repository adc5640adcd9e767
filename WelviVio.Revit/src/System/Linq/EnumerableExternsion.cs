/*
 * Null-tolerant sequence helpers: emptiness checks that treat null as empty, eager and projecting
 * ForEach variants, and thin wrappers over Except and Any.
 */
using System.Collections.Generic;
using System.Linq;

namespace System.Linq
{
    public static class EnumerableExternsion
    {
        /// <summary>
        /// Null and sequences with no elements both count as empty; IsValid is its exact negation.
        /// </summary>
        public static bool IsEmpty<T>(this IEnumerable<T> source)
        {
            return (source == null || !source.Any());
        }
        public static bool IsValid<T>(this IEnumerable<T> source)
        {
            return (source != null && source.Any());
        }

        /// <summary>
        /// Copies into a list first, so the source is enumerated once before any action runs; a
        /// null source or null action does nothing.
        /// </summary>
        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            if (source.IsEmpty() || action == null)
                return;
            source.ToList().ForEach(action);
        }

        /// <summary>
        /// Deferred projection that returns null, not an empty sequence, when the source is null or
        /// empty.
        /// </summary>
        public static IEnumerable<TResult> ForEach<TSource, TResult>(this IEnumerable<TSource> source, Func<TSource, TResult> func)
        {
            return source.IsEmpty() ? null : source.Select(func);
        }

        public static T FirstOrNull<T>(this IEnumerable<T> source) where T : class
        {
            return source.DefaultIfEmpty(null).FirstOrDefault();
        }

        public static IEnumerable<T> Except<T>(this IEnumerable<T> source, params T[] elements)
        {
            return source.Except(elements.AsEnumerable());
        }

        public static bool Contains<TSource>(this IEnumerable<TSource> source, Func<TSource, bool> matchFun)
        {
            return source.Any(matchFun);
        }
    }

}
