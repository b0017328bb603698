// Stand-in for the host's Lantedor.Workspace.Monitors.IMonitor; the host is not shipped.
using System.Windows;

namespace Lantedor.Workspace.Monitors
{
    /// <summary>
    /// A monitor of the workspace and the window it shows.
    /// </summary>
    public interface IMonitor : Lantedor.Epsilon.Common.Interfaces.Monitors.IMonitor
    {
    }
}
