// Stand-in for the host's Lantedor.Platform.Windows.Controls.Timeline.Events.TimelineEventComparer; the host is not shipped.
using System.Collections.Generic;

namespace Lantedor.Platform.Windows.Controls.Timeline.Events
{
    /// <summary>
    /// Tells whether two timeline events are the same.
    /// </summary>
    public class TimelineEventComparer : IEqualityComparer<ITimelineEvent>
    {
        public bool Equals(ITimelineEvent x, ITimelineEvent y)
        {
            return ReferenceEquals(x, y);
        }

        public int GetHashCode(ITimelineEvent obj)
        {
            return obj.GetHashCode();
        }
    }
}
