// Stand-in for the base library's sequence and dictionary extensions in the Lantedor namespace; the maker's base libraries are not shipped.
using System.Collections.Generic;

namespace Lantedor
{
    public static partial class EnumerableExtensions
    {
        /// <summary>A list that holds only the item.</summary>
        public static List<T> ObjectToList<T>(this T item) => new List<T> { item };
    }
}
