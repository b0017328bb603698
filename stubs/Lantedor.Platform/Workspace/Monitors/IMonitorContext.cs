// Stand-in for the host's Lantedor.Workspace.Monitors.IMonitorContext; the host is not shipped.
namespace Lantedor.Workspace.Monitors
{
    /// <summary>
    /// The context of a monitor.
    /// </summary>
    public interface IMonitorContext
    {
        IMonitor Monitor { get; }
    }
}
