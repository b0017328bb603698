// Stand-in for the host's Lantedor.Platform.Windows.Controls.Timeline.Events.SequenceEvent; the host is not shipped.
using System;

namespace Lantedor.Platform.Windows.Controls.Timeline.Events
{
    /// <summary>
    /// A span of recorded video.
    /// </summary>
    public class SequenceEvent : TimelineEvent
    {
        public SequenceEvent(Guid source, DateTime startTime, DateTime endTime)
            : base(source, startTime, endTime)
        {
        }
    }
}
