// Stand-in for the host's Lantedor.Platform.Windows.Controls.DashboardSelectorDlg; the host is not shipped.
using System;
using System.Windows;
using Lantedor.Epsilon.Common.Interfaces.Workspace;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// The dialog that opens or creates a dashboard.
    /// </summary>
    public class DashboardSelectorDlg : Window, IDisposable
    {
        /// <summary>
        /// Only offers to create a new dashboard.
        /// </summary>
        public bool CreationModeOnly { get; set; }

        public void Initialize(IWorkspace workspace)
        {
        }

        public void Dispose()
        {
        }
    }
}
