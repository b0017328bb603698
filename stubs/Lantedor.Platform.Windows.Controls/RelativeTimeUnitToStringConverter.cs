// Stand-in for the host's Lantedor.Platform.Windows.Controls.RelativeTimeUnitToStringConverter; the host is not shipped.
namespace Lantedor.Platform.Windows.Controls
{
    public static class RelativeTimeUnitToStringConverter
    {
        public static string Convert(RelativeTimeUnit unit) => unit.ToString();
    }
}
