// Stand-in for the host's Lantedor.Platform.Windows.Controls.RelativeTimeUnit; the host is not shipped.
namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// The units of a relative time (refresh intervals), smallest first.
    /// </summary>
    public enum RelativeTimeUnit
    {
        Seconds,
        Minutes,
        Hours,
        Days
    }
}
