/*
 * Wraps a dashboard browser, tracks whether dashboards may be modified, and raises
 * DashboardSelected when a dashboard task item is chosen. Either Initialize overload must run
 * first. It stores the workspace, sets ModifyDashboardPrivilegeGranted and initializes the browser
 * with the task-type map. Refresh and HighlightDashboard pass straight to the browser. The
 * new-dashboard button opens a creation-only selector on the stored workspace.
 */
using System;
using System.Windows;
using Lantedor.Epsilon.Common.Interfaces.Tasks;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Sentinel.Common.Interfaces.Dashboard;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Workspace;
using Lantedor.Windows.Controls;
using System.Collections.Generic;
using IWorkspace = Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// Interaction logic for NavigationMenu.xaml
    /// </summary>
    public partial class NavigationMenu : IWorkspaceExtension
    {
        /// <summary>
        /// Registered without metadata, so it reads false until Initialize sets it.
        /// </summary>
        public static readonly DependencyProperty ModifyDashboardPrivilegeGrantedProperty
            = DependencyProperty.Register("ModifyDashboardPrivilegeGranted", typeof(bool), typeof(NavigationMenu));

        public bool ModifyDashboardPrivilegeGranted
        {
            get { return (bool)GetValue(ModifyDashboardPrivilegeGrantedProperty); }
            set { SetValue(ModifyDashboardPrivilegeGrantedProperty, value); }
        }

        /// <summary>
        /// Maps the Dashboard and HealthMonitoringDashboard task ids, each to a list holding
        /// Guid.Empty. This same instance is handed to the browser on every Initialize.
        /// </summary>
        private readonly IDictionary<Guid, List<Guid>> _taskTypes =
            new Dictionary<Guid, List<Guid>>
                {
                    { TaskGuids.Dashboard, new List<Guid> { Guid.Empty } }, 
                    { TaskGuids.HealthMonitoringDashboard, new List<Guid> { Guid.Empty } }
                };

        /// <summary>
        /// Set by Initialize through a cast; a workspace that does not implement this interface
        /// throws InvalidCastException there.
        /// </summary>
        private IWorkspace m_workspace;
        
        public event EventHandler<DashboardEventArgs> DashboardSelected;
        public NavigationMenu()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Does nothing when no handler is attached.
        /// </summary>
        private void SelectDashboard(Guid dashboardId)
        {
            if (DashboardSelected != null)
                DashboardSelected(this, new DashboardEventArgs(dashboardId));
        }

        public void Refresh()
        {
            m_dashboardBrowser.RefreshAllTasks();
        }

        #region IWorkspaceExtension implementation

        public void Initialize(Workspace.IWorkspace workspace)
        {
            m_workspace = (IWorkspace)workspace;
            
            ModifyDashboardPrivilegeGranted = m_workspace.Privileges
                .HasPrivilege(Privilege.ModifyDashboards);

            m_dashboardBrowser.Initialize(m_workspace, _taskTypes);
        }

        #endregion

        /// <summary>
        /// Granted only when both the workspace privilege and the page's flag are true. Example:
        /// the workspace grants it but the page flag is false, so the result is false.
        /// </summary>
        public void Initialize(Workspace.IWorkspace workspace, IDashboardPage page)
        {
            m_workspace = (IWorkspace)workspace;
            
            ModifyDashboardPrivilegeGranted = m_workspace.Privileges
                .HasPrivilege(Privilege.ModifyDashboards) && page.ModifyTaskPrivilegeGranted;

            m_dashboardBrowser.Initialize(m_workspace, _taskTypes);
        }

        public void HighlightDashboard(Guid dashboardId)
        {
            m_dashboardBrowser.SelectDashboard(dashboardId);
        }

        /// <summary>
        /// Uses m_workspace, so Initialize must have run. The dialog is disposed once ShowDialog
        /// returns.
        /// </summary>
        private void OnNewDashboardButtonClicked(object sender, RoutedEventArgs e)
        {
            using (var dashboardSelector = new DashboardSelectorDlg { CreationModeOnly = true })
            {
                dashboardSelector.Initialize(m_workspace);
                dashboardSelector.ShowDialog();
            }
        }

        /// <summary>
        /// Only DashboardTask items raise DashboardSelected; other item types are ignored.
        /// </summary>
        private void OnDashboardSelectionChanged(object sender, EventArgs e)
        {
            if (m_dashboardBrowser.SelectedTreeViewItem.HomeItemType == Platform.Interfaces.Home.HomeItemType.DashboardTask)
            {
                SelectDashboard(m_dashboardBrowser.SelectedTreeViewItem.Id);
            }
        }
    }
}
