// Stand-in for the host's Lantedor.Platform.Windows.Controls.Timeline.Events.TimelineEvent, the base of its timeline events; the host is not shipped.
using System;
using System.Windows;
using Lantedor.Platform.Interfaces.Video.EventArgs;
using IWorkspace = Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace;

namespace Lantedor.Platform.Windows.Controls.Timeline.Events
{
    /// <summary>
    /// A timeline event of a source (camera) spanning from a start to an end time.
    /// </summary>
    public abstract class TimelineEvent : ITimelineEvent
    {
        protected TimelineEvent(Guid source, DateTime startTime, DateTime endTime)
        {
            Source = source;
            EventTime = startTime;
            Duration = endTime - startTime;
        }

        public event EventHandler<PopupEventArgs> Popup;

        public Guid Source { get; }

        public DateTime EventTime { get; }

        public TimeSpan Duration { get; }

        public virtual TimelineVisualInfo GetVisual(Rect bounds, double millisecondsPerPixel)
        {
            return null;
        }

        public virtual UIElement GetPopupContent(IWorkspace workspace)
        {
            return null;
        }

        public void Dispose()
        {
        }
    }
}
