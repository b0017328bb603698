// Stand-in for the host's Lantedor.Platform.Windows.Controls.Timeline.PlaybackTimeline; the host is not shipped.
using System.Collections.Generic;
using Lantedor.Synergis.Common.Interfaces;

namespace Lantedor.Platform.Windows.Controls.Timeline
{
    /// <summary>
    /// The playback timeline.
    /// </summary>
    public class PlaybackTimeline
    {
        /// <summary>
        /// The spacings of the time scale's ticks, finest first.
        /// </summary>
        public static List<TickInterval> TickIntervals { get; } = new List<TickInterval>();
    }
}
