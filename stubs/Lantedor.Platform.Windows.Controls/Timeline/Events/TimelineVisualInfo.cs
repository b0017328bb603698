// Stand-in for the host's Lantedor.Platform.Windows.Controls.Timeline.Events.TimelineVisualInfo; the host is not shipped.
using System.Windows;
using System.Windows.Media;

namespace Lantedor.Platform.Windows.Controls.Timeline.Events
{
    /// <summary>
    /// The visual of a timeline event and how it is placed around the event's time.
    /// </summary>
    public class TimelineVisualInfo
    {
        public UIElement Visual { get; set; }

        /// <summary>
        /// Whether <see cref="Size"/> is the size to use rather than the visual's own.
        /// </summary>
        public bool IsSpecificSize { get; set; }

        public Size Size { get; set; }

        public AlignmentX AlignmentX { get; set; }

        public AlignmentY AlignmentY { get; set; }
    }
}
