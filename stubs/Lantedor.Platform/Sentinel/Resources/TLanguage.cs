// Stand-in for the host's Lantedor.Sentinel.Resources.TLanguage; the host is not shipped.
using System.Globalization;
using System;
using System.Windows;

namespace Lantedor.Sentinel.Resources
{
    /// <summary>
    /// The platform's language tables. This stand-in has no tables: a string is its resource id.
    /// </summary>
    public static class TLanguage
    {
        public static CultureInfo CurrentCulture => CultureInfo.CurrentUICulture;

        public static string GetString(int resourceId, CultureInfo culture = null) => resourceId.ToString(CultureInfo.InvariantCulture);

        public static FlowDirection CultureFlowDirection => CurrentCulture.TextInfo.IsRightToLeft ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;

        public static string Server => "Server";

        public static string GoIdleIn => "{0} {1}";

        /// <summary>
        /// The string of a named key; this stand-in gives the key's name.
        /// </summary>
        public static string GetString(Enum key) => key.ToString();
    }
}
