// Stand-in for the host's Lantedor.Epsilon.Common.Interfaces.Tasks.TaskGuids; the host is not shipped.
using System;

namespace Lantedor.Epsilon.Common.Interfaces.Tasks
{
    /// <summary>
    /// The ids of the task types.
    /// </summary>
    public static class TaskGuids
    {
        public static readonly Guid Dashboard = Guid.NewGuid();

        public static readonly Guid HealthMonitoringDashboard = Guid.NewGuid();
    }
}
