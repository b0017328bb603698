// Stand-in for the host's Lantedor.Platform.Windows.Controls.Taskbar.Taskbar (the taskbar of a monitor window); the host is not shipped.
using System.Windows.Controls;

namespace Lantedor.Platform.Windows.Controls.Taskbar
{
    public class Taskbar : Control
    {
        public Dock DockPosition { get; set; }

        public void ShowActivePage()
        {
        }
    }
}
