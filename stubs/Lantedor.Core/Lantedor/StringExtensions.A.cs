// Stand-in for the base library's string extensions in the Lantedor namespace; the maker's base libraries are not shipped.
using System;

namespace Lantedor
{
    public static partial class StringExtensions
    {
        public static bool EqualsIgnoreCase(this string source, string value) => string.Equals(source, value, StringComparison.OrdinalIgnoreCase);
    }
}
