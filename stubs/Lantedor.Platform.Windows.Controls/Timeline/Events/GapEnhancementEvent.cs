// Stand-in for the host's Lantedor.Platform.Windows.Controls.Timeline.Events.GapEnhancementEvent; the host is not shipped.
using System;

namespace Lantedor.Platform.Windows.Controls.Timeline.Events
{
    /// <summary>
    /// A gap between two recorded sequences, drawn wider than it is.
    /// </summary>
    public class GapEnhancementEvent : TimelineEvent
    {
        public GapEnhancementEvent(Guid source, DateTime startTime, DateTime endTime)
            : base(source, startTime, endTime)
        {
        }
    }
}
