// Stand-in for the host's Lantedor.Epsilon.Common.Interfaces.Monitors.IMonitor; the host is not shipped.
using System;
using System.Linq;
using Lantedor.Epsilon.Common.Interfaces.SharedComponents;
using Lantedor.Workspace.Pages;

namespace Lantedor.Epsilon.Common.Interfaces.Monitors
{
    public partial interface IMonitor
    {
        event EventHandler<ActivePageChangedEventArgs> ActivePageChanged;

        /// <summary>The components the monitor shares with its pages, by kind (see SharedComponents).</summary>
        ILookup<Guid, ISharedComponent> SharedComponents { get; }
    }
}
