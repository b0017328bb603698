// Stand-in for the base library's string extensions in the Lantedor namespace; the maker's base libraries are not shipped.
using System.Globalization;
using System.Linq;
using System.Text;

namespace Lantedor
{
    public static partial class StringExtensions
    {
        /// <summary>The text without its accents (é gives e), for searches that ignore them.</summary>
        public static string RemoveDiacritics(this string text) =>
            new string(text.Normalize(NormalizationForm.FormD).Where(c => CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark).ToArray()).Normalize(NormalizationForm.FormC);

    }
}
