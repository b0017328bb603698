// Stand-in for the host's Lantedor.Epsilon.Common.Interfaces.Monitors.IMonitor; the host is not shipped.
namespace Lantedor.Epsilon.Common.Interfaces.Monitors
{
    public partial interface IMonitor
    {
        int LogicalId { get; }

        bool IsActive { get; }
    }
}
