using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using Lantedor.Diagnostics.Logging;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform.Interfaces;
using Lantedor.Sentinel.Common.Interfaces;
using Lantedor.Sentinel.Resources;
using Lantedor.Utils;

namespace Lantedor.Platform.Windows.Controls
{
	/// <summary>
	/// Logique d'interaction pour WidgetPanel.xaml
	/// </summary>
	public class WidgetPanel : UserControl, IDisposable, IComponentConnector
	{
		#region Constructors  

		/// <summary>
		///     Initializes a new instance of the <see cref="WidgetPanel" /> class.
		/// </summary>
		public WidgetPanel()
		{
			InitializeComponent();
			Logger = GlobalLogManager.CreateInstanceLogger(this);

			m_searchBox.QuerySuggested += OnSearchQuerySuggested;
			m_searchBox.FilterCleared += OnSearchCleared;
			m_searchBox.SearchExpanded += OnSearchExpanded;
			m_searchBox.SearchCollapsed += OnSearchCollapsed;
		}

		#endregion Constructors

		#region Public Methods and Operators  

		/// <summary>
		/// Dispose objects by unregistering handlers.
		/// </summary>
		public void Dispose()
		{
			ClearWidgets();

			foreach (WidgetTool w in m_widgets)
			{
				w?.Dispose();
			}

			m_widgets.Clear();
			m_widgets = null;

			m_searchBox.QuerySuggested -= OnSearchQuerySuggested;
			m_searchBox.FilterCleared -= OnSearchCleared;
			m_searchBox.SearchExpanded -= OnSearchExpanded;
			m_searchBox.SearchCollapsed -= OnSearchCollapsed;

			m_searchBox = null;

			((IDisposable)Logger).Dispose();
		}

		internal List<WidgetTool> Widgets
		{
			get
			{
				if (m_widgets == null)
				{
					m_widgets = WidgetHelper.GetWidgetTools(m_workspace, Logger);
				}
				return m_widgets;
			}
		}

		/// <summary>
		/// Initializes the widget panel.
		/// </summary>
		/// <param name="workspace">The workspace.</param>
		/// <param name="dashboard">The dashboard.</param>
		public void Initialize(IWorkspace workspace, DashboardPanel dashboard)
		{
			m_workspace = workspace;
			m_dashboard = dashboard;

			PopulateCategories();
			PopulateWidgets("", false);
		}

		/// <summary>
		/// Populates the widget panel.
		/// </summary>
		/// <param name="filter">Any search filters.</param>
		/// <param name="clearWidgets">True to remove existing widgets.</param>
		public void PopulateWidgets(string filter = "", bool clearWidgets = true)
		{
			if (clearWidgets)
			{
				ClearWidgets();
			}

			List<WidgetTool> widgets = Widgets;
			if (!widgets.Any())
			{
				return;
			}

			if (filter != null)
			{
				filter = filter.RemoveDiacritics();
			}

			// Display categorized widgets first
			var categories = m_categories.OrderBy(i => i.Priority);
			foreach (var category in categories)
			{
				string localizedCategory = category.Name.RemoveDiacritics();
				var widgetsToDisplay = new List<WidgetTool>();
				foreach (WidgetTool widget in widgets)
				{
					if (widget.Category == null || widget.Category.Id != category.Id || !widget.HasPrivilege(m_workspace))
					{
						continue;
					}

					string widgetName = widget.WidgetName.RemoveDiacritics();
					string widgetDescription = widget.Description?.RemoveDiacritics();

					if (string.IsNullOrEmpty(filter) || widgetName.Contains(filter, StringComparison.InvariantCultureIgnoreCase) ||
						(widget.Description != null && widgetDescription.Contains(filter, StringComparison.InvariantCultureIgnoreCase)) ||
						localizedCategory.Contains(filter, StringComparison.InvariantCultureIgnoreCase))
					{
						widgetsToDisplay.Add(widget);
					}
				}

				if (widgetsToDisplay.Any())
				{
					CreateCategoryForWidgets(category.Name, widgetsToDisplay, filter);
				}
			}

			// Display uncategorized widgets
			AddUncategorizedWidgets(widgets, filter);
		}

		#endregion Public Methods and Operators

		#region Methods  

		void OnSearchQuerySuggested(object sender, EventArgs e)
		{
			if (!(sender is WidgetSearch box) || box.Text == null)
			{
				return;
			}

			PopulateWidgets(box.Text);
		}

		private void OnSearchCleared(object sender, EventArgs e)
		{
			PopulateWidgets();
		}

		private void OnSearchExpanded(object sender, EventArgs e)
		{
			m_topLabel.Visibility = Visibility.Collapsed;
		}

		private void OnSearchCollapsed(object sender, EventArgs e)
		{
			m_topLabel.Visibility = Visibility.Visible;
		}

		private void LabelMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			m_searchBox.ExpandSearch();
		}

		/// <summary>
		/// Populates category list and cache it.
		/// </summary>
		private void PopulateCategories()
		{
			if (m_widgetsRegistered)
			{
				return;
			}

			m_categories = new List<IWidgetCategory>();
			Logger.TraceDebug("Populate categories started...");
			List<WidgetTool> widgets = Widgets;
			foreach (WidgetTool widget in widgets)
			{
				if (widget.Category == null)
				{
					continue;
				}

				if (!m_categories.Any(i => i.Id == widget.Category.Id))
				{
					m_categories.Add(widget.Category);
				}
			}

			Logger.TraceDebug("Populate categories finished. {0} categories found (excluding non-categorized)", m_categories.Count);
			m_widgetsRegistered = true;
		}

		/// <summary>
		/// Adds the uncategorized widgets to the panel.
		/// </summary>
		/// <param name="widgets">List of widget model.</param>
		/// <param name="filter">Any search filters.</param>
		private void AddUncategorizedWidgets(List<WidgetTool> widgets, string filter)
		{
			var widgetsToDisplay = new List<WidgetTool>();
			foreach (WidgetTool widget in widgets)
			{
				if (widget.Category == null && widget.HasPrivilege(m_workspace))
				{
					widgetsToDisplay.Add(widget);
				}
			}

			if (widgetsToDisplay.Any())
			{
				CreateCategoryForWidgets(TLanguage.GetString(708), widgetsToDisplay, filter);
			}
		}

		/// <summary>
		/// Creates a category and adds the provided widgets to it.
		/// </summary>
		/// <param name="category">Name of the category.</param>
		/// <param name="widgets">List of widget model.</param>
		/// <param name="filter">Any search filters.</param>
		private void CreateCategoryForWidgets(string category, List<WidgetTool> widgets, string filter)
		{
			var toolbox = new WidgetToolbox(m_workspace);
			toolbox.Initialize(m_dashboard);

			string localizedCategory = category.RemoveDiacritics();
			Control container = CreateContainerForCategory(category, toolbox);
			m_stackWidgets.Children.Add(container);

			foreach (WidgetTool widget in widgets.OrderBy(x => x.WidgetName))
			{
				string widgetName = widget.WidgetName.RemoveDiacritics();
				string widgetDescription = widget.Description?.RemoveDiacritics();

				if (string.IsNullOrEmpty(filter) || widgetName.Contains(filter, StringComparison.InvariantCultureIgnoreCase) ||
					(widget.Description != null && widgetDescription.Contains(filter, StringComparison.InvariantCultureIgnoreCase)) ||
					localizedCategory.Contains(filter, StringComparison.InvariantCultureIgnoreCase))
				{
					toolbox.AvailableWidgets.Add(widget);
				}
			}

			container.Visibility = toolbox.AvailableWidgets.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
		}

		/// <summary>
		/// Creates a HeaderedContentControl with the toolbox inside.
		/// </summary>
		/// <param name="categoryName">Displayed name of the category.</param>
		/// <param name="toolbox">Toolbox that holds the widgets.</param>
		/// <returns>Container for the toolbox with the header element.</returns>
		private Control CreateContainerForCategory(string categoryName, WidgetToolbox toolbox)
		{
			var container = new HeaderedContentControl
			{
				Header = new TextBlock { Text = categoryName, Margin = new Thickness(6, 0, 0, 0) },
				Margin = new Thickness(0, 4, 0, 4),
				Content = toolbox,
				Foreground = new SolidColorBrush(Color.FromRgb(134, 134, 134)),
				FontSize = 14
			};

			return container;
		}

		/// <summary>
		/// Removes all the widgets from the widget panel.
		/// </summary>
		private void ClearWidgets()
		{
			foreach (object container in m_stackWidgets.Children)
			{
				if (container is HeaderedContentControl box)
				{
					if (box.Content is WidgetToolbox toolbox)
					{
						toolbox.Dispose();
					}

					box.Content = null;
				}
			}

			m_stackWidgets.Children.Clear();
		}

		private IWorkspace m_workspace;
		private DashboardPanel m_dashboard;

		private List<WidgetTool> m_widgets;
		private bool m_widgetsRegistered;

		private List<IWidgetCategory> m_categories;

		private ILogger Logger { get; }
		#endregion Methods

		[DebuggerNonUserCode]
		[GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
		public void InitializeComponent()
		{
			if (this._contentLoaded)
			{
				return;
			}
			this._contentLoaded = true;
			System.Uri resourceLocater = new System.Uri("/Lantedor.Platform.Windows.Controls;component/dashboard/widget/widgetpanel.xaml",
				System.UriKind.Relative);
			System.Windows.Application.LoadComponent(this, resourceLocater);
		}

		[DebuggerNonUserCode]
		[GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
		internal System.Delegate _CreateDelegate(System.Type delegateType, string handler)
		{
			return System.Delegate.CreateDelegate(delegateType, this, handler);
		}

		[DebuggerNonUserCode]
		[GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
		{
			switch (connectionId)
			{
				case 1:
					this.m_topGrid = (System.Windows.Controls.Grid)target;
					break;
				case 2:
					this.m_topLabel = (System.Windows.Controls.Label)target;
					this.m_topLabel.MouseLeftButtonDown += new
						System.Windows.Input.MouseButtonEventHandler(this.LabelMouseLeftButtonDown);
					break;
				case 3:
					this.m_searchBox = (WidgetSearch)target;
					break;
				case 4:
					this.m_stackWidgets = (System.Windows.Controls.StackPanel)target;
					break;
				default:
					this._contentLoaded = true;
					break;
			}
		}

		internal System.Windows.Controls.Grid m_topGrid;
		internal System.Windows.Controls.Label m_topLabel;
		internal WidgetSearch m_searchBox;
		internal System.Windows.Controls.StackPanel m_stackWidgets;
		private bool _contentLoaded;
	}
}
