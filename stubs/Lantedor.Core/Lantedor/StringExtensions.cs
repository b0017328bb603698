// Stand-in for the base library's string extensions in the Lantedor namespace; the maker's base libraries are not shipped.
using System;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Lantedor
{
    public static class StringExtensions
    {
        public static string Format(this string format, params object[] args) => string.Format(format, args);

        public static bool Contains(this string source, string value, StringComparison comparison) => source.IndexOf(value, comparison) >= 0;

        public static bool EqualsIgnoreCase(this string source, string value) => string.Equals(source, value, StringComparison.OrdinalIgnoreCase);

        /// <summary>The text without its accents (é gives e), for searches that ignore them.</summary>
        public static string RemoveDiacritics(this string text) =>
            new string(text.Normalize(NormalizationForm.FormD).Where(c => CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark).ToArray()).Normalize(NormalizationForm.FormC);
    }
}
