// Stand-in for the host's Lantedor.Platform.Windows.Data.GlassWindow; the host is not shipped.
using System.Windows;

namespace Lantedor.Platform.Windows.Data
{
    public partial class GlassWindow
    {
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
