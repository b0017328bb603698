// Stand-in for the host's Lantedor.Sentinel.Common.Interfaces.Dashboard.IDashboardPage; the host is not shipped.
using System;

namespace Lantedor.Sentinel.Common.Interfaces.Dashboard
{
    public interface IDashboardPage
    {
        bool ModifyTaskPrivilegeGranted { get; }

        string Name { get; set; }

        string DashboardName { get; }

        /// <summary>
        /// The saved task the dashboard is stored in; Guid.Empty while it is not saved.
        /// </summary>
        Guid UserTask { get; set; }

        void OpenNewDashboardTask(Guid userTask);
    }
}
