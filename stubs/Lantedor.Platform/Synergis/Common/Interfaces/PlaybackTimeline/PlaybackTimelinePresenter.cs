// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.PlaybackTimeline.PlaybackTimelinePresenter; the host is not shipped.
namespace Lantedor.Synergis.Common.Interfaces.PlaybackTimeline
{
    public class PlaybackTimelinePresenter
    {
    }
}
