// Stand-in for the host's Lantedor.Platform.Windows.Controls.DashboardPanel; the host is not shipped.
using System;
using System.Collections.ObjectModel;
using System.Windows;
using Lantedor.Platform.Windows.Controls.Dashboard;
using Lantedor.Sentinel.Common.Interfaces.Dashboard;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// The grid of a dashboard: its widgets, their selection, editing with undo, and saving.
    /// </summary>
    public class DashboardPanel
    {
        /// <summary>
        /// The size of one cell of the grid the widgets are placed on.
        /// </summary>
        public static Size CellSize { get; set; }

        public event EventHandler IsWidgetSelectedChanged;

        public event EventHandler SettingsChanged;

        /// <summary>
        /// The saved task the dashboard is stored in.
        /// </summary>
        public Guid UserTask { get; set; }

        public bool IsEditMode { get; set; }

        public bool IsDragging { get; set; }

        public bool ModifyTaskPrivilegeGranted { get; set; }

        public bool RefreshAutomatically { get; set; }

        public int RefreshIntervalInSec { get; set; }

        public ObservableCollection<IWidget> SelectedWidgets { get; } = new ObservableCollection<IWidget>();

        /// <summary>
        /// The container showing the widget, made when it has none yet.
        /// </summary>
        public UIElement GetOrCreateWidgetView(IWidget widget, bool create)
        {
            return null;
        }

        public bool TrySelectWidget(IWidget widget, bool addToSelection, bool isDragging)
        {
            return false;
        }

        public void ClearSelection(IWidget except)
        {
        }

        public void OnIsWidgetSelected()
        {
        }

        public void RefreshWidget(IWidget widget, bool force)
        {
        }

        public void RefreshWidgets(bool forceCompleteReset)
        {
        }

        public void RemoveWidget(IWidget widget, bool isUndo, bool dispose)
        {
        }

        /// <summary>
        /// Keeps the action so that it can be undone.
        /// </summary>
        internal void PushUndo(HistoryItem item, bool clearRedo)
        {
        }

        /// <summary>
        /// The user acted on the dashboard by hand.
        /// </summary>
        public void ManualActionExecuted()
        {
        }

        public void Cut()
        {
        }

        public void Copy()
        {
        }

        public void Paste()
        {
        }

        public void BringToFront()
        {
        }

        public void SendToBack()
        {
        }

        public void SaveDashboard(Guid userTask, bool saveWidgetSettings)
        {
        }

        public void ShowOptions()
        {
        }

        public void PrintDashboard()
        {
        }

        public void ExportDashboard()
        {
        }
    }
}
