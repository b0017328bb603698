/*
 * Side panel that edits the one selected widget of a DashboardPanel. Initialize subscribes to the
 * dashboard's selection collection, selection-state and settings events, and Dispose unsubscribes
 * them. Dispose dereferences m_dashboard, so it needs Initialize to have run first. Selection
 * changes set Widget, the general editor's data, the specific editor's content and the panel's
 * visibility. The back button clears the selection.
 */
using Lantedor.Diagnostics.Logging;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Sentinel.Common.Interfaces.Dashboard;
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// Interaction logic for widget settings panel.
    /// </summary>
    public partial class WidgetSettingsPanel : IDisposable
    {
        /// <summary>
        /// Created in the constructor and disposed in Dispose.
        /// </summary>
        private ILogger Logger { get; }
        public static readonly DependencyProperty WidgetProperty =
            DependencyProperty.Register(nameof(Widget), typeof(IWidget), typeof(WidgetSettingsPanel));

        private DashboardPanel m_dashboard;

        /// <summary>
        /// The current widget being edited.
        /// </summary>
        public IWidget Widget
        {
            get { return (IWidget)GetValue(WidgetProperty); }
            set { SetValue(WidgetProperty, value); }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public WidgetSettingsPanel()
        {
            InitializeComponent();

            // Hidden until a selection exists. DataContext is the panel itself, so markup binds to
            // its own properties.
            Visibility = Visibility.Collapsed;
            DataContext = this;

            Logger = GlobalLogManager.CreateInstanceLogger(this);
        }

        /// <summary>
        /// Dispose the widget settings panel.
        /// </summary>
        public void Dispose()
        {
            m_dashboard.SelectedWidgets.CollectionChanged -= OnSelectedWidgetChanged;
            m_dashboard.IsWidgetSelectedChanged -= OnIsSelectedChanged;
            m_dashboard.SettingsChanged -= DashboardOnSettingsChanged;
            Logger.Dispose();
        }

        /// <summary>
        /// Initialize the widget settings panel with the workspace.
        /// </summary>
        /// <param name="workspace">The workspace.</param>
        /// <param name="dashboard">The dashboard.</param>
        public void Initialize(IWorkspace workspace, DashboardPanel dashboard)
        {
            // Keeps the dashboard reference so Dispose can detach these same handlers.
            m_dashboard = dashboard;
            m_dashboard.SelectedWidgets.CollectionChanged += OnSelectedWidgetChanged;
            m_dashboard.IsWidgetSelectedChanged += OnIsSelectedChanged;
            m_dashboard.SettingsChanged += DashboardOnSettingsChanged;
        }

        /// <summary>
        /// Pushes the dashboard-wide refresh flag and interval to the general settings editor.
        /// </summary>
        private void DashboardOnSettingsChanged(object sender, EventArgs eventArgs)
        {
            m_widgetGeneralSettings.UpdateGlobalDashboardRefresh(m_dashboard.RefreshAutomatically, m_dashboard.RefreshIntervalInSec);
        }

        /// <summary>
        /// Callback to selected widget collection change.
        /// </summary>
        private void OnSelectedWidgetChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // During a drag an empty selection is ignored, so the panel keeps showing the current
            // widget instead of clearing and collapsing.
            if(m_dashboard.IsDragging && m_dashboard.SelectedWidgets.Count == 0) { return; }
            // Exactly one selected widget is edited; zero or several give null. Example: with
            // three selected, the editors are cleared but the panel stays visible.
            var selectedWidget = m_dashboard.SelectedWidgets.Count == 1 ? m_dashboard.SelectedWidgets.FirstOrDefault() : null;
            Widget = selectedWidget;
            m_widgetGeneralSettings.WidgetData = selectedWidget;
            m_widgetGeneralSettings.UpdateGlobalDashboardRefresh(m_dashboard.RefreshAutomatically, m_dashboard.RefreshIntervalInSec);
            m_widgetSpecificSettings.Content = Widget?.OptionsView;
            if (Widget != null)
            {
                // Editing is enabled only when the widget's privilege is granted. When Widget is
                // null, IsEnabled keeps its previous value.
                ScrollViewer.IsEnabled = Widget.IsPrivilegeGranted;
            }

            // Visibility is updated after the editors, with the same arguments.
            OnIsSelectedChanged(sender, e);
        }

        /// <summary>
        /// Callback to selected widget changed.
        /// </summary>
        private void OnIsSelectedChanged(object sender, EventArgs e)
        {
            if(m_dashboard.IsDragging && m_dashboard.SelectedWidgets.Count == 0) { return; }
            // Example: one or more selected makes the panel visible; zero collapses it.
            Visibility = m_dashboard.SelectedWidgets.Count >= 1 ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Callback when clicking on the back button.
        /// </summary>
        private void OnBackClick(object sender, EventArgs e)
        {
            // Reports a manual action to the dashboard, then clears the selection, which collapses
            // the panel through the selection handlers.
            m_dashboard.ManualActionExecuted();
            m_dashboard.ClearSelection(null);
        }
    }
}
