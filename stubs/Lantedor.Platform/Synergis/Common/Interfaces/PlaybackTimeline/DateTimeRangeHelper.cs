// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.PlaybackTimeline.DateTimeRangeHelper; the host is not shipped.
using System.Collections.Generic;
using System.Linq;

namespace Lantedor.Synergis.Common.Interfaces.PlaybackTimeline
{
    /// <summary>
    /// Set operations on time ranges.
    /// </summary>
    public static class DateTimeRangeHelper
    {
        /// <summary>
        /// The part both ranges cover, or null when they do not overlap.
        /// </summary>
        public static IDateTimeRange Intersect(IDateTimeRange first, IDateTimeRange second, bool includeBounds)
        {
            return null;
        }

        /// <summary>
        /// The parts of the source range that the other range does not cover.
        /// </summary>
        public static IEnumerable<IDateTimeRange> Except(IDateTimeRange source, IDateTimeRange other)
        {
            return Enumerable.Empty<IDateTimeRange>();
        }
    }
}
