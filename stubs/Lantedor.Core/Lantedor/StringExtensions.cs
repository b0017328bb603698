// Stand-in for the base library's string extensions in the Lantedor namespace; the maker's base libraries are not shipped.
using System;

namespace Lantedor
{
    public static partial class StringExtensions
    {
        public static string Format(this string format, params object[] args) => string.Format(format, args);

        public static bool Contains(this string source, string value, StringComparison comparison) => source.IndexOf(value, comparison) >= 0;
    }
}
