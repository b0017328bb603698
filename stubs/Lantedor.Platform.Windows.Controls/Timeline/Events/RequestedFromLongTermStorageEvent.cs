// Stand-in for the host's Lantedor.Platform.Windows.Controls.Timeline.Events.RequestedFromLongTermStorageEvent; the host is not shipped.
using System;

namespace Lantedor.Platform.Windows.Controls.Timeline.Events
{
    /// <summary>
    /// A span of video being brought back from long-term storage.
    /// </summary>
    public class RequestedFromLongTermStorageEvent : TimelineEvent
    {
        public RequestedFromLongTermStorageEvent(Guid source, Guid camera, DateTime startTime, DateTime endTime)
            : base(source, startTime, endTime)
        {
            Camera = camera;
        }

        public Guid Camera { get; }
    }
}
