using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform.Windows.Controls.Dashboard;
using Lantedor.Sentinel.Common.Interfaces;
using Lantedor.Sentinel.Common.Interfaces.Dashboard;
using Lantedor.Synergis.Common.Enumerations;
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using ActionType = Lantedor.Sentinel.Common.Interfaces.Dashboard.ActionType;

namespace Lantedor.Platform.Windows.Controls
{
	/// <summary>
	/// Logique d'interaction pour WidgetContainer.xaml
	/// </summary>
	public class WidgetContainer : UserControl, IComponentConnector
	{
		public DragStrategy DragStrategy { get; private set; }

		public string WidgetName
		{
			get
			{
				return (string)this.GetValue(WidgetNameProperty);
			}
			set
			{
				this.SetValue(WidgetNameProperty, value);
			}
		}

		public bool IsTextBoxEnabled
		{
			get
			{
				return (bool)this.GetValue(IsTextBoxEnabledProperty);
			}

			set
			{
				this.SetValue(IsTextBoxEnabledProperty, value);
			}
		}

		public DashboardPanel Dashboard
		{
			get
			{
				return (DashboardPanel)this.GetValue(DashboardProperty);
			}
			set
			{
				this.SetValue(DashboardProperty, value);
			}
		}

		public bool IsSelected
		{
			get
			{
				return (bool)this.GetValue(IsSelectedProperty);
			}
			set
			{
				this.SetValue(IsSelectedProperty, value);
			}
		}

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

		public IWidget WidgetData
		{
			get
			{
				return (IWidget)this.GetValue(WidgetDataProperty);
			}
			set
			{
				this.SetValue(WidgetDataProperty, value);
			}
		}

		public Guid WidgetId => WidgetData?.Id ?? Guid.Empty;

		public static readonly DependencyProperty WidgetNameProperty = DependencyProperty.Register("WidgetName", typeof(string), typeof(WidgetContainer));
		public static readonly DependencyProperty IsTextBoxEnabledProperty = DependencyProperty.Register("IsTextBoxEnabled", typeof(bool), typeof(WidgetContainer));
		public static readonly DependencyProperty DashboardProperty = DependencyProperty.Register("Dashboard", typeof(DashboardPanel), typeof(WidgetContainer));
		public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register("IsSelected", typeof(bool), typeof(WidgetContainer));
		private static readonly DependencyProperty ModifyPrivilegeGrantedProperty = DependencyProperty.Register("ModifyPrivilegeGranted", typeof(bool), typeof(WidgetContainer));
		private static readonly DependencyProperty WidgetDataProperty = DependencyProperty.Register("WidgetData", typeof(IWidget), typeof(WidgetContainer));

		private IWorkspace m_workspace;

		/// <summary>
		/// Default constructor.
		/// </summary>
		public WidgetContainer()
		{
			DataContext = this;
			InitializeComponent();
		}

		/// <summary>
		/// Initializes this control.
		/// </summary>
		/// <param name="workspace">The current workspace.</param>
		/// <param name="dashboard">The dashboard panel where the widget will be placed.</param>
		/// <param name="view">The widget main UI.</param>
		/// <param name="widget">The widget data.</param>
		public void Initialize(IWorkspace workspace, DashboardPanel dashboard, UIElement view, IWidget widget)
		{
			m_workspace = workspace;
			Dashboard = dashboard;

			ValidatePrivileges();

			if (widget.IsPublic)
			{
				m_widgetHost.DataContext = null;
			}

			if (view != null)
			{
				m_widgetHost.Content = view;
			}

			WidgetData = widget;

			if (WidgetData != null)
			{
				WidgetName = WidgetData.WidgetName;
				IsSelected = WidgetData.IsSelected;
			}

			UpdateActionsVisibility();
			widget.IsLoaded = true;

			m_headerGrid.FlowDirection = Lantedor.Sentinel.Resources.TLanguage.CultureFlowDirection;
		}

		public void Blink()
		{
			Storyboard blinkStoryboard = Resources["BlinkStoryboard"] as Storyboard;
			blinkStoryboard?.Begin();
		}

		private void UpdateActionsVisibility()
		{
			if (WidgetData != null)
			{
				if (!WidgetData.IsRefreshable || !WidgetData.IsPrivilegeGranted)
				{
					m_refreshMenuItem.Visibility = Visibility.Collapsed;
					m_refreshMenuItem2.Visibility = Visibility.Collapsed;
				}
			}

			if (!ModifyPrivilegeGranted)
			{
				m_configureMenuItem.Visibility = Visibility.Collapsed;
				m_deleteMenuItem.Visibility = Visibility.Collapsed;
			}

			if (m_configureMenuItem.Visibility == Visibility.Collapsed
				&& m_refreshMenuItem.Visibility == Visibility.Collapsed)
			{
				LiveContextMenu.Visibility = Visibility.Collapsed;
			}
		}

		private void ValidatePrivileges()
		{
			ModifyPrivilegeGranted = m_workspace.Privileges.HasPrivilege(Privilege.ModifyDashboards) && Dashboard.ModifyTaskPrivilegeGranted;
		}

		private void OnConfigureClick(object sender, RoutedEventArgs e)
		{
			Dashboard.TrySelectWidget(WidgetData, false, false);
			Dashboard.IsEditMode = true;
		}

		private void OnRefreshClick(object sender, RoutedEventArgs e)
		{
			Dashboard.RefreshWidget(WidgetData, true);
		}

		private void OnDeleteClick(object sender, RoutedEventArgs e)
		{
			Dashboard.IsDragging = false;
			Dashboard.PushUndo(new HistoryItem(WidgetData, ActionType.Remove), true);
			Dashboard.RemoveWidget(WidgetData, false, true);
		}

		private void OnCutClick(object sender, RoutedEventArgs e)
		{
			Dashboard.IsDragging = false;
			Dashboard.Cut();
		}

		private void OnCopyClick(object sender, RoutedEventArgs e)
		{
			Dashboard.Copy();
		}

		private void OnPasteClick(object sender, RoutedEventArgs e)
		{
			Dashboard.Paste();
		}

		private void OnBringToFrontClick(object sender, RoutedEventArgs e)
		{
			Dashboard.BringToFront();
		}

		private void OnSendToBackClick(object sender, RoutedEventArgs e)
		{
			Dashboard.SendToBack();
		}

		private void OnRemoveClick(object sender, RoutedEventArgs e)
		{
			Dashboard.ManualActionExecuted();
			Dashboard.PushUndo(new HistoryItem(WidgetData, ActionType.Remove), true);
			Dashboard.RemoveWidget(WidgetData, false, true);
			Dashboard.OnIsWidgetSelected();
			e.Handled = true;
		}

		private void OnMoveClick(object sender, MouseButtonEventArgs e)
		{
			DragStrategy = DragStrategy.MoveAndResizeWidgets;
		}

		private void OnMoveUnclick(object sender, MouseButtonEventArgs e)
		{
			DragStrategy = DragStrategy.MoveOnlyWidgets;
		}

		private void OnResizeLeftClick(object sender, MouseButtonEventArgs e)
		{
			DragStrategy = DragStrategy.ResizeLeftWidgets;
		}

		private void OnResizeRightClick(object sender, MouseButtonEventArgs e)
		{
			DragStrategy = DragStrategy.ResizeRightWidgets;
		}

		private void OnResizeTopClick(object sender, MouseButtonEventArgs e)
		{
			DragStrategy = DragStrategy.ResizeTopWidgets;
		}

		private void OnResizeBottomClick(object sender, MouseButtonEventArgs e)
		{
			DragStrategy = DragStrategy.ResizeBottomWidgets;
		}

		private void OnResizeBottomLeftClick(object sender, MouseButtonEventArgs e)
		{
			DragStrategy = DragStrategy.ResizeBottomLeftWidgets;
		}

		private void OnResizeBottomRightClick(object sender, MouseButtonEventArgs e)
		{
			DragStrategy = DragStrategy.ResizeBottomRightWidgets;
		}

		private void OnResizeTopLeftClick(object sender, MouseButtonEventArgs e)
		{
			DragStrategy = DragStrategy.ResizeTopLeftWidgets;
		}

		private void OnResizeTopRightClick(object sender, MouseButtonEventArgs e)
		{
			DragStrategy = DragStrategy.ResizeTopRightWidgets;
		}

		/// <summary>
		/// InitializeComponent
		/// </summary>
		[GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
		[DebuggerNonUserCode]
		public void InitializeComponent()
		{
			if (_contentLoaded)
			{
				return;
			}
			_contentLoaded = true;
			Uri resourceLocater = new Uri("/Lantedor.Platform.Windows.Controls;component/dashboard/widget/widgetcontainer.xaml", UriKind.Relative);
			Application.LoadComponent(this, resourceLocater);
		}

		/// <summary>
		/// Connect
		/// </summary>
		[GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
		[DebuggerNonUserCode]
		[EditorBrowsable(EditorBrowsableState.Never)]
		void IComponentConnector.Connect(int connectionId, object target)
		{
			switch (connectionId)
			{
				case 1:
					ctl = (WidgetContainer)target;
					break;
				case 2:
					m_widgetGrid = (Grid)target;
					break;
				case 3:
					m_headerGrid = (Grid)target;
					break;
				case 4:
					m_widgetHost = (UserControl)target;
					break;
				case 5:
					LiveContextMenu = (ContextMenu)target;
					break;
				case 6:
					m_configureMenuItem = (MenuItem)target;
					m_configureMenuItem.Click += OnConfigureClick;
					break;
				case 7:
					m_refreshMenuItem = (MenuItem)target;
					m_refreshMenuItem.Click += OnRefreshClick;
					break;
				case 8:
					((Border)target).PreviewMouseLeftButtonDown += OnMoveClick;
					((Border)target).PreviewMouseLeftButtonUp += OnMoveUnclick;
					break;
				case 9:
					m_refreshMenuItem2 = (MenuItem)target;
					m_refreshMenuItem2.Click += OnRefreshClick;
					break;
				case 10:
					m_deleteMenuItem = (MenuItem)target;
					m_deleteMenuItem.Click += OnDeleteClick;
					break;
				case 11:
					m_cutMenuItem = (MenuItem)target;
					m_cutMenuItem.Click += OnCutClick;
					break;
				case 12:
					m_copyMenuItem = (MenuItem)target;
					m_copyMenuItem.Click += OnCopyClick;
					break;
				case 13:
					m_pasteMenuItem = (MenuItem)target;
					m_pasteMenuItem.Click += OnPasteClick;
					break;
				case 14:
					m_bringToFrontMenuItem = (MenuItem)target;
					m_bringToFrontMenuItem.Click += OnBringToFrontClick;
					break;
				case 15:
					m_sendToBackMenuItem = (MenuItem)target;
					m_sendToBackMenuItem.Click += OnSendToBackClick;
					break;
				case 16:
					((Border)target).PreviewMouseLeftButtonDown += OnResizeLeftClick;
					break;
				case 17:
					((Border)target).PreviewMouseLeftButtonDown += OnResizeRightClick;
					break;
				case 18:
					((Border)target).PreviewMouseLeftButtonDown += OnResizeTopClick;
					break;
				case 19:
					((Border)target).PreviewMouseLeftButtonDown += OnResizeBottomClick;
					break;
				case 20:
					((Border)target).PreviewMouseLeftButtonDown += OnResizeTopLeftClick;
					break;
				case 21:
					((Border)target).PreviewMouseLeftButtonDown += OnResizeTopRightClick;
					break;
				case 22:
					((Border)target).PreviewMouseLeftButtonDown += OnResizeBottomLeftClick;
					break;
				case 23:
					((Border)target).PreviewMouseLeftButtonDown += OnResizeBottomRightClick;
					break;
				case 24:
					m_closeButton = (Button)target;
					m_closeButton.Click += OnRemoveClick;
					break;
				case 25:
					Glow = (Border)target;
					break;
				default:
					_contentLoaded = true;
					break;
			}
		}

		#region Private members  

		internal WidgetContainer ctl;
		internal Grid m_widgetGrid;
		internal Grid m_headerGrid;
		internal UserControl m_widgetHost;
		internal ContextMenu LiveContextMenu;
		internal MenuItem m_configureMenuItem;
		internal MenuItem m_refreshMenuItem;
		internal MenuItem m_refreshMenuItem2;
		internal MenuItem m_deleteMenuItem;
		internal MenuItem m_cutMenuItem;
		internal MenuItem m_copyMenuItem;
		internal MenuItem m_pasteMenuItem;
		internal MenuItem m_bringToFrontMenuItem;
		internal MenuItem m_sendToBackMenuItem;
		internal Button m_closeButton;
		internal Border Glow;
		private bool _contentLoaded;
		#endregion
	}
}
