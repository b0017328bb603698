// Stand-in for the base library's Lantedor.Enum<T>; the maker's base libraries are not shipped.
using System.Collections.Generic;

namespace Lantedor
{
    /// <summary>
    /// Typed helpers over an enumeration.
    /// </summary>
    public static partial class Enum<T> where T : struct
    {
        public static IList<T> GetValues()
        {
            return (T[])System.Enum.GetValues(typeof(T));
        }
    }
}
