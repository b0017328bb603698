// Stand-in for the host's Lantedor.Sentinel.Common.Enumerations.TTrademark; the host is not shipped.
using System.Globalization;

namespace Lantedor.Sentinel.Common.Enumerations
{
    /// <summary>
    /// The trademark texts. This stand-in has no table: a text is its id.
    /// </summary>
    public static class TTrademark
    {
        public static string GetString(int id) => id.ToString(CultureInfo.InvariantCulture);
    }
}
