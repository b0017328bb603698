// Stand-in for the host's Lantedor.Platform.Windows.Controls.Timeline.Events.SequenceInLongTermStorageEvent; the host is not shipped.
using System;

namespace Lantedor.Platform.Windows.Controls.Timeline.Events
{
    /// <summary>
    /// A span of video kept in long-term storage.
    /// </summary>
    public class SequenceInLongTermStorageEvent : TimelineEvent
    {
        public SequenceInLongTermStorageEvent(Guid source, Guid camera, DateTime startTime, DateTime endTime)
            : base(source, startTime, endTime)
        {
            Camera = camera;
        }

        public Guid Camera { get; }
    }
}
