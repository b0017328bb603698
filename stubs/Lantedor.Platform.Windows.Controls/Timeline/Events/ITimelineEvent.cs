// Stand-in for the host's Lantedor.Platform.Windows.Controls.Timeline.Events.ITimelineEvent; the host is not shipped.
using System;
using System.Windows;
using Lantedor.Platform.Interfaces.Video.EventArgs;
using IWorkspace = Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace;

namespace Lantedor.Platform.Windows.Controls.Timeline.Events
{
    /// <summary>
    /// Something shown on a playback timeline at a time, for a duration.
    /// </summary>
    public interface ITimelineEvent : IDisposable
    {
        DateTime EventTime { get; }

        TimeSpan Duration { get; }

        /// <summary>
        /// Raised to show (or hide) the event's popup.
        /// </summary>
        event EventHandler<PopupEventArgs> Popup;

        /// <summary>
        /// The visual drawn for the event in the given rectangle; null for none.
        /// </summary>
        TimelineVisualInfo GetVisual(Rect bounds, double millisecondsPerPixel);

        UIElement GetPopupContent(IWorkspace workspace);
    }
}
