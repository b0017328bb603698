// Stand-in for the base library's dictionary extensions in Lantedor.Collections.Generic; the maker's base libraries are not shipped.
using System.Collections.Generic;

namespace Lantedor.Collections.Generic
{
    public static class DictionaryExtensions
    {
        public static void Deconstruct<TKey, TValue>(this KeyValuePair<TKey, TValue> pair, out TKey key, out TValue value)
        {
            key = pair.Key;
            value = pair.Value;
        }

        public static Dictionary<TKey, TValue> Clone<TKey, TValue>(this Dictionary<TKey, TValue> dictionary) => new Dictionary<TKey, TValue>(dictionary, dictionary.Comparer);
    }
}
