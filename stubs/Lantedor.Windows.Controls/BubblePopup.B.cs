// Stand-in for the host's Lantedor.Windows.Controls.BubblePopup; the host is not shipped.
using System.Windows;
using System.Windows.Controls.Primitives;

namespace Lantedor.Windows.Controls
{
    /// <summary>
    /// A popup drawn as a speech bubble around its content.
    /// </summary>
    public partial class BubblePopup : Popup
    {
        public FrameworkElement BubbleContent { get; set; }
    }
}
