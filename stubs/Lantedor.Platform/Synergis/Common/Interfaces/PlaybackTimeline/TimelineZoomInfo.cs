// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.PlaybackTimeline.TimelineZoomInfo; the host is not shipped.
namespace Lantedor.Synergis.Common.Interfaces.PlaybackTimeline
{
    public partial class TimelineZoomInfo
    {
    }
}
