// Stand-in for the host's Lantedor.Windows.Controls.BubblePopup; the host is not shipped.
namespace Lantedor.Windows.Controls
{
    public partial class BubblePopup
    {
        public BubblePosition DesiredPosition { get; set; }

        public bool IsTopmost { get; set; }
    }
}
