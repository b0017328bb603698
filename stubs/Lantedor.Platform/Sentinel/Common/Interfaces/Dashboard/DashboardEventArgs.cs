// Stand-in for the host's Lantedor.Sentinel.Common.Interfaces.Dashboard.DashboardEventArgs; the host is not shipped.
using System;

namespace Lantedor.Sentinel.Common.Interfaces.Dashboard
{
    public class DashboardEventArgs
    {
        public DashboardEventArgs(Guid dashboardId)
        {
            DashboardId = dashboardId;
        }

        public Guid DashboardId { get; }
    }
}
