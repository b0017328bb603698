// Stand-in for the host's Lantedor.Platform.Windows.Controls.DistanceUnit; the host is not shipped.
namespace Lantedor.Platform.Windows.Controls
{
    public enum DistanceUnit
    {
        Meter,
        Centimeter,
        Kilometer,
        Feet
    }
}
