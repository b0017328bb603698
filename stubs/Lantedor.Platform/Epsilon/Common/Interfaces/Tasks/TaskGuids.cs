// Stand-in for the host's Lantedor.Epsilon.Common.Interfaces.Tasks.TaskGuids; the host is not shipped.
using System;

namespace Lantedor.Epsilon.Common.Interfaces.Tasks
{
    /// <summary>
    /// The ids of the task types.
    /// </summary>
    public static class TaskGuids
    {
        public static readonly Guid Dashboard = new Guid("3C1A6E0B-8F4D-4E27-A5B9-1D7C2E9F6A01");

        public static readonly Guid HealthMonitoringDashboard = new Guid("3C1A6E0B-8F4D-4E27-A5B9-1D7C2E9F6A02");
    }
}
