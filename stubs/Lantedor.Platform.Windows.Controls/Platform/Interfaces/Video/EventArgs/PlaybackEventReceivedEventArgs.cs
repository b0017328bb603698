// Stand-in for the host's Lantedor.Platform.Interfaces.Video.EventArgs.PlaybackEventReceivedEventArgs; the host is not shipped.
using System.Collections.Generic;
using Lantedor.Platform.Windows.Controls.Timeline.Events;

namespace Lantedor.Platform.Interfaces.Video.EventArgs
{
    /// <summary>
    /// The timeline events that just arrived.
    /// </summary>
    public class PlaybackEventReceivedEventArgs : System.EventArgs
    {
        public PlaybackEventReceivedEventArgs(List<ITimelineEvent> events)
        {
            Events = events;
        }

        public List<ITimelineEvent> Events { get; }
    }
}
