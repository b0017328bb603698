// Stand-in for the host's Lantedor.Epsilon.Common.Interfaces.Monitors.IMonitor; the host is not shipped.
using System.Windows;

namespace Lantedor.Epsilon.Common.Interfaces.Monitors
{
    public partial interface IMonitor
    {
        Window Window { get; }

        bool IsDefault { get; }

        bool IsDirty { get; set; }

        Lantedor.Workspace.Pages.IPage ActivePage { get; }

        MonitorContext Context { get; }

        MonitorPages Pages { get; }
    }
}
