// Stand-in for the base library's sequence and dictionary extensions in the Lantedor namespace; the maker's base libraries are not shipped.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Lantedor
{
    public static class EnumerableExtensions
    {
        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (var item in source)
            {
                action(item);
            }
        }

        public static IEnumerable<T> ToIEnumerable<T>(this T item)
        {
            yield return item;
        }

        /// <summary>Removes every entry that matches, by the key the selector gives.</summary>
        public static void RemoveAll<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, Func<KeyValuePair<TKey, TValue>, bool> predicate, Func<KeyValuePair<TKey, TValue>, TKey> keySelector)
        {
            foreach (var key in dictionary.Where(predicate).Select(keySelector).ToList())
            {
                dictionary.Remove(key);
            }
        }

        /// <summary>A list that holds only the item.</summary>
        public static List<T> ObjectToList<T>(this T item) => new List<T> { item };
    }
}
