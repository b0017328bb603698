// Stand-in for the host's Lantedor.Platform.Windows.Data.GlassWindow; the host is not shipped.
using System.Windows;

namespace Lantedor.Platform.Windows.Data
{
    /// <summary>
    /// The platform's borderless (glass) window, moved by dragging its frame.
    /// </summary>
    public partial class GlassWindow : Window
    {
        protected virtual void PerformDragMove()
        {
            DragMove();
        }
    }
}
