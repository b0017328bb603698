// Stand-in for the base library's Lantedor.Collections.Generic collection extensions; the maker's base libraries are not shipped.
using System.Collections.Generic;

namespace Lantedor.Collections.Generic
{
    public static class CollectionExtensions
    {
        public static void AddRange<T>(this ICollection<T> collection, IEnumerable<T> items)
        {
            foreach (var item in items)
            {
                collection.Add(item);
            }
        }
    }
}
