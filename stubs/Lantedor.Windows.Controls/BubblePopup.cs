// Stand-in for the host's Lantedor.Windows.Controls.BubblePopup; the host is not shipped.
using System.Windows;
using System.Windows.Controls.Primitives;

namespace Lantedor.Windows.Controls
{
    /// <summary>
    /// A popup drawn as a speech bubble around its content.
    /// </summary>
    public class BubblePopup : Popup
    {
        public BubblePosition DesiredPosition { get; set; }

        public bool IsTopmost { get; set; }

        public FrameworkElement BubbleContent { get; set; }
    }
}
