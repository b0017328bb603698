// Stand-in for the host's Lantedor.Synergis.Windows.Data.Converters.RelativeTimeUnitToStringConverter; the host is not shipped.
using Lantedor.Platform.Windows.Controls;

namespace Lantedor.Synergis.Windows.Data.Converters
{
    /// <summary>
    /// Gives the name of a time unit.
    /// </summary>
    public static class RelativeTimeUnitToStringConverter
    {
        public static string Convert(RelativeTimeUnit unit)
        {
            return unit.ToString();
        }
    }
}
