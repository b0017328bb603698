// Stand-in for the host's Lantedor.Epsilon.Common.Interfaces.Monitors.IMonitor; the host is not shipped.
using System;
using System.Linq;
using System.Windows;
using Lantedor.Epsilon.Common.Interfaces.SharedComponents;
using Lantedor.Workspace.Pages;

namespace Lantedor.Epsilon.Common.Interfaces.Monitors
{
    public interface IMonitor
    {
        Window Window { get; }

        bool IsDefault { get; }

        bool IsDirty { get; set; }

        Lantedor.Workspace.Pages.IPage ActivePage { get; }

        MonitorContext Context { get; }

        MonitorPages Pages { get; }

        event EventHandler<ActivePageChangedEventArgs> ActivePageChanged;

        /// <summary>The components the monitor shares with its pages, by kind (see SharedComponents).</summary>
        ILookup<Guid, ISharedComponent> SharedComponents { get; }

        int LogicalId { get; }

        bool IsActive { get; }
    }
}
