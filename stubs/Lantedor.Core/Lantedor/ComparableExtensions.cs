// Stand-in for the base library's comparable extensions in the Lantedor namespace; the maker's base libraries are not shipped.
using System;

namespace Lantedor
{
    public static class ComparableExtensions
    {
        /// <summary>The value kept within [minimum, maximum].</summary>
        public static T Clamp<T>(this T value, T minimum, T maximum) where T : IComparable<T>
        {
            if (value.CompareTo(minimum) < 0)
            {
                return minimum;
            }

            return value.CompareTo(maximum) > 0 ? maximum : value;
        }
    }
}
