// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.PlaybackTimeline.PlaybackTimelinePresenter; the host is not shipped.
using System;
using System.Collections.Generic;
using Lantedor.Platform.Interfaces.Video.EventArgs;
using Lantedor.Platform.Windows.Controls.Timeline.Events;

namespace Lantedor.Synergis.Common.Interfaces.PlaybackTimeline
{
    /// <summary>
    /// The events of a camera's playback timeline: recorded sequences, events and blocked spans.
    /// </summary>
    public class PlaybackTimelinePresenter : IDisposable
    {
        public event EventHandler<PlaybackEventReceivedEventArgs> EventsReceived;

        /// <summary>
        /// The camera the timeline shows.
        /// </summary>
        public Guid EntityGuid { get; set; }

        public List<ITimelineEvent> Sequences { get; } = new List<ITimelineEvent>();

        public List<ITimelineEvent> Events { get; } = new List<ITimelineEvent>();

        public List<ITimelineEvent> Blocking { get; } = new List<ITimelineEvent>();

        /// <summary>
        /// Whether the event is a span of recording (drawn with its duration).
        /// </summary>
        public static bool IsSequence(ITimelineEvent timelineEvent)
        {
            return false;
        }

        /// <summary>
        /// Whether the event is a span where video is blocked.
        /// </summary>
        public static bool IsBlockingEvent(ITimelineEvent timelineEvent)
        {
            return false;
        }

        public void Dispose()
        {
        }
    }
}
