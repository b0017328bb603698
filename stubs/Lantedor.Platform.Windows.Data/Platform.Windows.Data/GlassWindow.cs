// Stand-in for the host's Lantedor.Platform.Windows.Data.GlassWindow; the host is not shipped.
using System.Windows;

namespace Lantedor.Platform.Windows.Data
{
    /// <summary>
    /// The platform's borderless (glass) window, moved by dragging its frame.
    /// </summary>
    public class GlassWindow : Window
    {
        protected virtual void PerformDragMove()
        {
            DragMove();
        }

        /// <summary>
        /// The part of the window, in device pixels from each edge, drawn as glass frame.
        /// </summary>
        protected Thickness GlassMargin { get; set; }

        /// <summary>
        /// True when the desktop composition draws the glass frame.
        /// </summary>
        protected bool IsGlassEnabled { get; }
    }
}
