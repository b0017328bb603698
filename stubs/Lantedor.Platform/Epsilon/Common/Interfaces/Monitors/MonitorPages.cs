// Stand-in for the host's Lantedor.Epsilon.Common.Interfaces.Monitors.MonitorPages; the host is not shipped.
using System;
using Lantedor.Platform.Common.Interfaces.HomePage;

namespace Lantedor.Epsilon.Common.Interfaces.Monitors
{
    /// <summary>
    /// The pages open on a monitor.
    /// </summary>
    public class MonitorPages
    {
        public event EventHandler<PageRemovedEventArgs> PageRemoved;
    }
}
