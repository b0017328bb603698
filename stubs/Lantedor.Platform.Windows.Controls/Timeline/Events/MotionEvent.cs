// Stand-in for the host's Lantedor.Platform.Windows.Controls.Timeline.Events.MotionEvent; the host is not shipped.
using System;

namespace Lantedor.Platform.Windows.Controls.Timeline.Events
{
    /// <summary>
    /// A span with motion in the video.
    /// </summary>
    public class MotionEvent : TimelineEvent
    {
        public MotionEvent(Guid source, DateTime startTime, DateTime endTime)
            : base(source, startTime, endTime)
        {
        }
    }
}
