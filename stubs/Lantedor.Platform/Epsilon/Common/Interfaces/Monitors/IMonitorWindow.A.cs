// Stand-in for the host's Lantedor.Epsilon.Common.Interfaces.Monitors.IMonitorWindow; the host is not shipped.
using System.Windows;

namespace Lantedor.Epsilon.Common.Interfaces.Monitors
{
    public partial interface IMonitorWindow
    {
        Rect TaskbarBounds { get; }
    }
}
