using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace SA.Common
{
    public static class EnumerableExtensions
    {
        /// <summary>
        /// Casts every element to T; a null source gives an empty sequence.
        /// </summary>
        public static IEnumerable<T> SafeCast<T>(this IEnumerable source)
        {
            if (source == null)
            {
                return Enumerable.Empty<T>();
            }

            return source as IEnumerable<T> ?? source.Cast<T>();
        }

        public static bool IsNullOrEmpty<T>(this IEnumerable<T> source)
        {
            if (source == null)
            {
                return true;
            }

            if (source is ICollection<T> collection)
            {
                return collection.Count == 0;
            }

            return !source.Any();
        }

        public static bool IsNotNullOrEmpty<T>(this IEnumerable<T> source)
        {
            return !source.IsNullOrEmpty();
        }

        public static TResult[] SelectAsArray<T, TResult>(this IEnumerable<T> source, Func<T, TResult> selector)
        {
            if (source is ICollection<T> collection)
            {
                var result = new TResult[collection.Count];
                var i = 0;
                foreach (var item in collection)
                {
                    result[i++] = selector(item);
                }

                return result;
            }

            return source.Select(selector).ToArray();
        }

        /// <summary>
        /// A sequence holding only the given item.
        /// </summary>
        public static IEnumerable<T> Yield<T>(this T item)
        {
            yield return item;
        }

        /// <summary>
        /// Removes the item by moving the last element into its place, so the order of the list
        /// is not kept.
        /// </summary>
        public static bool FastRemove<T>(this List<T> list, T item)
        {
            var index = list.IndexOf(item);
            if (index < 0)
            {
                return false;
            }

            var last = list.Count - 1;
            list[index] = list[last];
            list.RemoveAt(last);
            return true;
        }

        /// <summary>
        /// Same keys with equal values; two null dictionaries are equal, a null and a non-null one are not.
        /// </summary>
        public static bool DictionaryEqual<TKey, TValue>(this IDictionary<TKey, TValue> first, IDictionary<TKey, TValue> second)
        {
            if (ReferenceEquals(first, second))
            {
                return true;
            }

            if (first == null || second == null || first.Count != second.Count)
            {
                return false;
            }

            var comparer = EqualityComparer<TValue>.Default;
            foreach (var pair in first)
            {
                TValue value;
                if (!second.TryGetValue(pair.Key, out value) || !comparer.Equals(pair.Value, value))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// A new list with the same elements; null gives null.
        /// </summary>
        public static List<T> CreateListFrom<T>(this List<T> list)
        {
            return list == null ? null : new List<T>(list);
        }

        public static IEnumerable<T> ConcatIfNotNull<T>(this IEnumerable<T> first, IEnumerable<T> second)
        {
            return second == null ? first : first.Concat(second);
        }

        public static List<T> ToList<T>(this IEnumerable<T> source, int capacity)
        {
            var result = new List<T>(capacity);
            result.AddRange(source);
            return result;
        }
    }
}
