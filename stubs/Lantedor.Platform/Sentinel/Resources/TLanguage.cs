// Stand-in for the host's Lantedor.Sentinel.Resources.TLanguage; the host is not shipped.
using System.Globalization;

namespace Lantedor.Sentinel.Resources
{
    /// <summary>
    /// The platform's language tables. This stand-in has no tables: a string is its resource id.
    /// </summary>
    public static class TLanguage
    {
        public static CultureInfo CurrentCulture => CultureInfo.CurrentUICulture;

        public static string GetString(int resourceId, CultureInfo culture = null) => resourceId.ToString(CultureInfo.InvariantCulture);
    }
}
