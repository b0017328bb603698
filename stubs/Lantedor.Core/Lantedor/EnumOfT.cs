// Stand-in for the base library's Lantedor.Enum<T>; the maker's base libraries are not shipped.
using System.Collections.Generic;

namespace Lantedor
{
    /// <summary>
    /// Typed helpers over an enumeration.
    /// </summary>
    public static class Enum<T> where T : struct
    {
        public static IList<T> GetValues()
        {
            return (T[])System.Enum.GetValues(typeof(T));
        }

        public static bool TryParse(string value, bool ignoreCase, out T result) => System.Enum.TryParse(value, ignoreCase, out result);
    }
}
