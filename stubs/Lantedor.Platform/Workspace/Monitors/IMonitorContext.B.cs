// Stand-in for the host's Lantedor.Workspace.Monitors.IMonitorContext; the host is not shipped.
namespace Lantedor.Workspace.Monitors
{
    public partial interface IMonitorContext
    {
        IMonitor Monitor { get; }
    }
}
