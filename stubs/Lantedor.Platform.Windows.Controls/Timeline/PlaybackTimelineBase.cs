// Stand-in for the host's Lantedor.Platform.Windows.Controls.Timeline.PlaybackTimelineBase; the host is not shipped.
using System.Windows.Controls;
using System.Windows.Input;
using Lantedor.Synergis.Common.Interfaces.PlaybackTimeline;

namespace Lantedor.Platform.Windows.Controls.Timeline
{
    /// <summary>
    /// Base of the playback timelines: zooming and the width the time scale is drawn on.
    /// </summary>
    public abstract class PlaybackTimelineBase : UserControl
    {
        protected abstract double InternalWidth { get; }

        public virtual void ZoomIn(TimelineZoomInfo zoomInfo)
        {
        }

        public virtual void ZoomOut(TimelineZoomInfo zoomInfo)
        {
        }

        /// <summary>
        /// The mouse wheel zooms in (forward) or out (backward).
        /// </summary>
        protected virtual void OnMouseWheel(object sender, MouseWheelEventArgs e)
        {
        }
    }
}
