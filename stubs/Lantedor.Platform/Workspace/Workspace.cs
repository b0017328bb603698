// Stand-in for the host's Lantedor.Workspace.Workspace (the workspace object the monitor windows bind to); the host is not shipped.
using System.Windows;

namespace Lantedor.Workspace
{
    public class Workspace : DependencyObject
    {
        public static readonly DependencyProperty IsMultipleMonitorProperty = DependencyProperty.Register("IsMultipleMonitor", typeof(bool), typeof(Workspace));
    }
}
