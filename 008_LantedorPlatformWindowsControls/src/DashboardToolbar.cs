/*
 * Toolbar control that sits over a DashboardPanel and forwards save, options, refresh, print,
 * export and edit-mode commands to it. Initialize must run after construction. It makes the
 * control its own DataContext, stores the workspace and page, works out privileges, subscribes to
 * the entity manager's added, removed and invalidated events, and reads the dashboard name. The
 * navigation menu and its popup are built lazily on the first navigation click. The entity events
 * refresh that menu when user tasks appear, disappear, are renamed or reordered, or when the
 * current user changes. Dispose unhooks the handlers added in Initialize and
 * EnsureNavigationMenuIsCreated.
 */
using Lantedor.Platform.Windows.Controls;
using Lantedor.Platform.Windows.Controls.Dashboard.Configuration;
using Lantedor.Sentinel.Common.Interfaces.Dashboard;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
using Lantedor.Synergis.Routables.Events;
using Lantedor.Windows.Controls;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

#nullable disable
namespace Lantedor.Platform.Windows.Controls;

public partial class DashboardToolbar : UserControl, IDisposable
{
	/// <summary>
	/// Defaults to false until InitializePrivileges sets it; InitializeDashboardSelection also
	/// reads it.
	/// </summary>
	private static readonly DependencyProperty ModifyPrivilegeGrantedProperty = DependencyProperty.Register("ModifyPrivilegeGranted", typeof(bool), typeof(DashboardToolbar));

	private static readonly DependencyProperty DisplayModificationRequiredMenuItemsProperty = DependencyProperty.Register("DisplayModificationRequiredMenuItems", typeof(bool), typeof(DashboardToolbar), new PropertyMetadata(true));

	/// <summary>
	/// Holds a localized default name that Initialize overwrites with the page's DashboardName.
	/// </summary>
	private static readonly DependencyProperty DashboardNameProperty = DependencyProperty.Register("DashboardName", typeof(string), typeof(DashboardToolbar), new PropertyMetadata(TLanguage.GetString(14486)));

	private static readonly DependencyProperty IsSelectDashboardEnableProperty = DependencyProperty.Register("IsSelectDashboardEnable", typeof(bool), typeof(DashboardToolbar), new PropertyMetadata(true));

	private static readonly DependencyProperty DashboardPanelProperty = DependencyProperty.Register("DashboardPanel", typeof(DashboardPanel), typeof(DashboardToolbar));

	/// <summary>
	/// Null until Initialize runs; InitializePrivileges dereferences it without a check.
	/// </summary>
	private Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace m_workspace;

	private IDashboardPage m_dashboardPage;

	/// <summary>
	/// Created on the first OnNavigationMenuClicked together with m_browserPopup, which is why the
	/// entity handlers reach it through ?. and do nothing before then.
	/// </summary>
	private NavigationMenu m_navigationMenu;

	private BubblePopup m_browserPopup;

	public bool ModifyPrivilegeGranted
	{
		get
		{
			return (bool)this.GetValue(ModifyPrivilegeGrantedProperty);
		}
		set
		{
			this.SetValue(ModifyPrivilegeGrantedProperty, value);
		}
	}

	public bool DisplayModificationRequiredMenuItems
	{
		get
		{
			return (bool)this.GetValue(DisplayModificationRequiredMenuItemsProperty);
		}
		set
		{
			this.SetValue(DisplayModificationRequiredMenuItemsProperty, value);
		}
	}

	public string DashboardName
	{
		get
		{
			return (string)this.GetValue(DashboardNameProperty);
		}
		set
		{
			this.SetValue(DashboardNameProperty, value);
		}
	}

	public bool IsSelectDashboardEnable
	{
		get
		{
			return (bool)this.GetValue(IsSelectDashboardEnableProperty);
		}
		set
		{
			this.SetValue(IsSelectDashboardEnableProperty, value);
		}
	}

	public DashboardPanel DashboardPanel
	{
		get
		{
			return (DashboardPanel)this.GetValue(DashboardPanelProperty);
		}
		set
		{
			this.SetValue(DashboardPanelProperty, value);
		}
	}

	public DashboardToolbar()
	{
		this.InitializeComponent();
	}

	/// <summary>
	/// Each block runs only when its field was set, so disposing a toolbar whose menu was never
	/// opened just unhooks the entity events.
	/// </summary>
	public void Dispose()
	{
		if (this.m_browserPopup != null)
		{
			this.m_browserPopup.BubbleContent = null;
			this.m_browserPopup = null;
		}
		if (this.m_navigationMenu != null)
		{
			this.m_navigationMenu.DashboardSelected -= OnNavigationDashboardSelected;
			this.m_navigationMenu = null;
		}
		if (this.m_workspace?.Proxy?.EntityManager != null)
		{
			this.m_workspace.Proxy.EntityManager.EntityInvalidated -= OnProxyEntityInvalidated;
			this.m_workspace.Proxy.EntityManager.EntityAdded -= OnProxyEntityAdded;
			this.m_workspace.Proxy.EntityManager.EntityRemoved -= OnProxyEntityRemoved;
		}
	}

	/// <summary>
	/// Both workspace and page must be non-null, because InitializePrivileges reads their
	/// privileges. Privileges must be set before InitializeDashboardSelection, since that method
	/// combines ModifyPrivilegeGranted with IsSelectDashboardEnable.
	/// </summary>
	public void Initialize(Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace workspace, IDashboardPage page, DashboardPanel dashboard)
	{
		// Being its own DataContext lets the XAML bind directly to the dependency properties
		// declared above.
		this.DataContext = this;
		this.m_workspace = workspace;
		this.m_dashboardPage = page;
		this.DashboardPanel = dashboard;
		this.InitializePrivileges();
		if (this.m_workspace?.Proxy?.EntityManager != null)
		{
			this.m_workspace.Proxy.EntityManager.EntityInvalidated += OnProxyEntityInvalidated;
			this.m_workspace.Proxy.EntityManager.EntityAdded += OnProxyEntityAdded;
			this.m_workspace.Proxy.EntityManager.EntityRemoved += OnProxyEntityRemoved;
		}
		this.DashboardName = this.m_dashboardPage.DashboardName;
		this.InitializeDashboardSelection();
	}

	public void InitializeDashboardSelection()
	{
		// Public so that it can be run again after IsSelectDashboardEnable changes. Modification
		// items show only when both flags are true, which overrides the value InitializePrivileges
		// set.
		this.DisplayModificationRequiredMenuItems = this.IsSelectDashboardEnable && this.ModifyPrivilegeGranted;
	}

	private void OnMenuItemSaveClick(object sender, RoutedEventArgs e)
	{
		this.DashboardPanel?.SaveDashboard(this.m_dashboardPage.UserTask, saveWidgetSettings: true);
	}

	private void OnMenuItemOptionsClick(object sender, RoutedEventArgs e)
	{
		this.DashboardPanel?.ShowOptions();
	}

	private void OnNavigationMenuClicked(object sender, RoutedEventArgs e)
	{
		this.EnsureNavigationMenuIsCreated();
		// DashboardPanel must be set here, because it is read without a null check to highlight
		// the current task.
		this.m_browserPopup.IsOpen = true;
		this.m_navigationMenu.HighlightDashboard(this.DashboardPanel.UserTask);
	}

	/// <summary>
	/// A single UserTask entry in the batch is enough for one refresh; the loop stops at the first
	/// match.
	/// </summary>
	private void OnProxyEntityAdded(object sender, EntityAddedEventArgs e)
	{
		bool userTaskAdded = false;
		foreach (EventInsertData update in e.Updates)
		{
			if (update.EntityType == EntityType.UserTask)
			{
				userTaskAdded = true;
				break;
			}
		}
		if (userTaskAdded)
		{
			this.m_navigationMenu?.Refresh();
		}
	}

	private void OnProxyEntityRemoved(object sender, EntityRemovedEventArgs e)
	{
		bool userTaskRemoved = false;
		foreach (EventInsertData update in e.Updates)
		{
			if (update.EntityType == EntityType.UserTask)
			{
				userTaskRemoved = true;
				break;
			}
		}
		if (userTaskRemoved)
		{
			this.m_navigationMenu?.Refresh();
		}
	}

	/// <summary>
	/// Any one of three cases triggers a refresh: a user task's name changed, a user task's order
	/// changed, or the current user's entity was invalidated. The first matching entry ends the
	/// scan, and null entries are skipped.
	/// </summary>
	private void OnProxyEntityInvalidated(object sender, EntityInvalidatedEventArgs e)
	{
		bool needsRefresh = false;
		foreach (EventUpdateData update in e.Updates)
		{
			if (update != null)
			{
				if (update.EntityType == EntityType.UserTask && update.ValidFlag.HasFlag(ValidFlags.NameChange))
				{
					// When the renamed task is the open dashboard, the same Guid is written back
					// to the panel's UserTask.
					if (this.m_dashboardPage != null && update.EntityGuid == this.m_dashboardPage.UserTask)
					{
						this.DashboardPanel.UserTask = update.EntityGuid;
					}
					needsRefresh = true;
					break;
				}
				if (update.EntityType == EntityType.UserTask && update.ValidFlag.HasFlag(ValidFlags.OrderChange))
				{
					needsRefresh = true;
					break;
				}
				if (this.m_workspace?.Proxy != null && update.EntityType == EntityType.User && update.EntityGuid == this.m_workspace.Proxy.CurrentUserGuid)
				{
					needsRefresh = true;
					break;
				}
			}
		}
		if (needsRefresh)
		{
			this.m_navigationMenu?.Refresh();
			// The toolbar title is read again from the page so that it follows a rename.
			this.DashboardName = this.m_dashboardPage?.DashboardName;
		}
	}

	private void OnButtonEditClick(object sender, RoutedEventArgs e)
	{
		if (this.DashboardPanel != null)
		{
			this.DashboardPanel.IsEditMode = !this.DashboardPanel.IsEditMode;
		}
	}

	private void OnMenuItemRefreshClick(object sender, RoutedEventArgs e)
	{
		// Passes forceCompleteReset so the panel resets its widgets rather than just refreshing
		// them.
		this.DashboardPanel?.RefreshWidgets(forceCompleteReset: true);
	}

	private void OnMenuItemPrintClick(object sender, RoutedEventArgs e)
	{
		this.DashboardPanel?.PrintDashboard();
	}

	private void OnMenuItemExportClick(object sender, RoutedEventArgs e)
	{
		this.DashboardPanel?.ExportDashboard();
	}

	private void OnSettingsClick(object sender, RoutedEventArgs e)
	{
		System.Windows.Controls.Button button = sender as System.Windows.Controls.Button;
		// The Settings button shows its own ContextMenu beneath it; a sender that isn't a Button,
		// or a button with no menu, does nothing.
		if (button?.ContextMenu == null)
		{
			return;
		}
		button.ContextMenu.PlacementTarget = button;
		button.ContextMenu.Placement = PlacementMode.Bottom;
		button.ContextMenu.IsOpen = true;
	}

	private void OnNavigationDashboardSelected(object sender, DashboardEventArgs e)
	{
		SelectDashboard(e.DashboardId);
	}

	private void InitializePrivileges()
	{
		// Modify rights need both the workspace privilege and the page's own task-level flag.
		this.ModifyPrivilegeGranted = this.m_workspace.Privileges.HasPrivilege(Privilege.ModifyDashboards) && this.m_dashboardPage.ModifyTaskPrivilegeGranted;
		this.DisplayModificationRequiredMenuItems = this.ModifyPrivilegeGranted;
		bool canPrintAndExport = this.m_workspace.Privileges.HasPrivilege(Privilege.PrintAndExportReports);
		// Print and Export are collapsed rather than disabled, and nothing in this class makes
		// them visible again.
		if (!canPrintAndExport)
		{
			this.m_print.Visibility = Visibility.Collapsed;
			this.m_export.Visibility = Visibility.Collapsed;
		}
	}

	/// <summary>
	/// The menu and popup are each created once and then reused; the popup hangs below the
	/// select-dashboard button and wraps the menu.
	/// </summary>
	private void EnsureNavigationMenuIsCreated()
	{
		if (this.m_navigationMenu == null)
		{
			this.m_navigationMenu = new NavigationMenu();
			this.m_navigationMenu.Initialize((Lantedor.Workspace.IWorkspace)this.m_workspace, this.m_dashboardPage);
			this.m_navigationMenu.DashboardSelected += OnNavigationDashboardSelected;
		}
		if (this.m_browserPopup == null)
		{
			this.m_browserPopup = new BubblePopup
			{
				PlacementTarget = this.m_btnSelectDashboard,
				Placement = PlacementMode.Bottom,
				BubbleContent = this.m_navigationMenu
			};
		}
	}

	/// <summary>
	/// Picking the dashboard that is already open returns at once and leaves the popup open.
	/// m_browserPopup and m_navigationMenu are used without checks because this runs only from the
	/// menu's DashboardSelected event, which exists only after EnsureNavigationMenuIsCreated.
	/// </summary>
	private void SelectDashboard(Guid entityId)
	{
		if (this.m_dashboardPage.UserTask != Guid.Empty && this.m_dashboardPage.UserTask == entityId)
		{
			return;
		}
		this.m_browserPopup.IsOpen = false;
		this.m_navigationMenu.Refresh();
		this.m_dashboardPage.OpenNewDashboardTask(entityId);
	}
}
