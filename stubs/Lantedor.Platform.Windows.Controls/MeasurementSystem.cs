// Stand-in for the host's Lantedor.Platform.Windows.Controls.MeasurementSystem; the host is not shipped.
namespace Lantedor.Platform.Windows.Controls
{
    public enum MeasurementSystem
    {
        Metric,
        Imperial
    }
}
