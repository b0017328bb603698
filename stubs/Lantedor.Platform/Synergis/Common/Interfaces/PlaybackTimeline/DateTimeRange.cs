// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.PlaybackTimeline.DateTimeRange; the host is not shipped.
using System;

namespace Lantedor.Synergis.Common.Interfaces.PlaybackTimeline
{
    /// <summary>
    /// A span of time on a playback timeline.
    /// </summary>
    public class DateTimeRange : IDateTimeRange
    {
        public DateTimeRange(DateTime startTime, DateTime endTime)
        {
            StartTime = startTime;
            EndTime = endTime;
        }

        public DateTime StartTime { get; }

        public DateTime EndTime { get; }

        /// <summary>
        /// The range covering both ranges, or null when they do not meet.
        /// </summary>
        public DateTimeRange Merge(IDateTimeRange other)
        {
            return null;
        }
    }
}
