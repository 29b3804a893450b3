using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace BriteRen.Common.Helpers
{
    public static class EnumerableHelper
    {
        public static bool IsNullOrEmpty<T>(this IEnumerable<T> source)
        {
            return source == null || !source.Any();
        }

        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (var item in source)
            {
                action(item);
            }
        }

        /// <summary>
        /// Keeps the first item of each key, in order.
        /// </summary>
        public static IEnumerable<T> DistinctBy<T, TKey>(this IEnumerable<T> source, Func<T, TKey> keySelector)
        {
            var seenKeys = new HashSet<TKey>();
            return source.Where(item => seenKeys.Add(keySelector(item)));
        }

        /// <summary>
        /// A new list holding copies of the items, made through JSON.
        /// </summary>
        public static List<T> Clone<T>(this List<T> source)
        {
            return JsonConvert.DeserializeObject<List<T>>(JsonConvert.SerializeObject(source));
        }

        /// <summary>
        /// The items of source whose key is found in other (matching true) or not found
        /// (matching false).
        /// </summary>
        public static IEnumerable<T> CompareTwoLists<T, TOther, TKey>(this IEnumerable<T> source, IEnumerable<TOther> other,
            Func<T, TKey> sourceKey, Func<TOther, TKey> otherKey, bool matching)
        {
            var otherKeys = new HashSet<TKey>((other ?? Enumerable.Empty<TOther>()).Select(otherKey));
            return source.Where(item => otherKeys.Contains(sourceKey(item)) == matching);
        }
    }
}
