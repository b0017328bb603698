// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.PlaybackTimeline.TimelineZoomInfo; the host is not shipped.
namespace Lantedor.Synergis.Common.Interfaces.PlaybackTimeline
{
    public class TimelineZoomInfo
    {
        /// <summary>
        /// Where the zoom is centred, from 0 (left edge) to 1 (right edge).
        /// </summary>
        public double RelativePosition { get; set; }

        public bool IsUserAction { get; set; }
    }
}
