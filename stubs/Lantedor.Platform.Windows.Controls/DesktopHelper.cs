// Stand-in for the host's Lantedor.Platform.Windows.Controls.DesktopHelper; the host is not shipped.
using System.Windows;
using System.Windows.Forms;

namespace Lantedor.Platform.Windows.Controls
{
    public static class DesktopHelper
    {
        /// <summary>
        /// The bounds of the screen relative to the top-left corner of the whole desktop.
        /// </summary>
        public static Rect GetAbsoluteBounds(Screen screen) => Rect.Empty;
    }
}
