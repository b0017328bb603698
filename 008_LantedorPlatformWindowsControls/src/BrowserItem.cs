/*
 * Tree node for an entity browser. Each BrowserItem wraps one entity, owns an observable child
 * collection shown through a presenter-filtered view, and exposes WPF dependency properties for
 * expansion, checking and display state. Expansion is asynchronous: ExpandAsync removes a shared
 * placeholder child, and InsertChildrenAsync gets child ids from InternalExpandAsync and
 * prefetches their data off the UI thread. It then creates, removes or updates children to match.
 * Every change to Children goes through one collection-changed handler that sets Parent, seeds the
 * check state and registers members with the presenter. Check and partial-check changes spread
 * down to children and up through ancestors, and m_isInternalCheck marks changes made by this code
 * rather than by the user.
 */
using Lantedor.Directory.Proxy;
using Lantedor.Directory.Proxy.Helpers;
using Lantedor.Epsilon.Common.Interfaces;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Sentinel.Common.Config;
using Lantedor.Sentinel.Common.DataSet.EntityQuery;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Enums;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.EntityBrowser;
using Lantedor.Synergis.Configuration.ApplicationSettings;
using Lantedor.Synergis.Windows.Data;
using Lantedor.Threading.Tasks;
using Lantedor.Utils;
using Lantedor.Windows.Controls.Animations;
using Lantedor.Windows.Data;
using Lantedor.Windows.Framework.Wpf;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Threading;
using Define = Lantedor.Sentinel.Common.Config.Define;
using FeatureManager = Lantedor.Synergis.Windows.Data.FeatureManager;

namespace Lantedor.Platform.Windows.Controls
{
	/// <summary>
	/// Ordering and hashing go by the entity identifier. ISupportInitialize is used to suppress
	/// icon rebuilds while several state properties are set together.
	/// </summary>
	public class BrowserItem : EntityItem, IEntityBrowserItem, IComparable, IEqualityComparer<BrowserItem>, ISupportInitialize, ITreeNode<BrowserItem>, IDisposable
	{

		public static readonly DependencyProperty CanCollapseProperty;

		public static readonly DependencyProperty CanExpandProperty;

		public static readonly DependencyProperty DebugInfoProperty;

		public static readonly DependencyProperty HasVisibleChildrenProperty;

		public static readonly DependencyProperty IconSizeProperty;

		public static readonly DependencyProperty IsActiveProperty;

		public static readonly DependencyProperty IsBoldProperty;

		public static readonly DependencyProperty IsCheckableProperty;

		public static readonly DependencyProperty IsCheckedProperty;

		public static readonly DependencyProperty IsExpandedProperty;

		public static readonly DependencyProperty IsExpandingProperty;

		public static readonly DependencyProperty IsHighlightedProperty;

		public static readonly DependencyProperty IsInEditModeProperty;

		public static readonly DependencyProperty IsInMaintenanceProperty;

		public static readonly DependencyProperty IsInDiagnosticProperty;

		public static readonly DependencyProperty IsPartialCheckedProperty;

		public static readonly DependencyProperty IsSearchResultProperty;

		public static readonly DependencyProperty IsSelectableProperty;

		public static readonly DependencyProperty LevelProperty;

		public static readonly DependencyProperty ParentProperty;

		public static readonly DependencyProperty ToolTipTextProperty;

		public static readonly DependencyProperty IsLackingPrivilegeToDropProperty;

		/// <summary>
		/// Set once in the static constructor. It stays false unless the current configuration is a
		/// UI configuration with animations enabled, and it gates creation of the expanding
		/// spinner.
		/// </summary>
		private static bool s_areAnimationsActive;

		/// <summary>
		/// Shared by all items; InsertChildrenAsync runs the child-id lookup and prefetching on it.
		/// </summary>
		protected static AsyncThreadPool ThreadPool;

		/// <summary>
		/// Placeholder child put under a collapsed item known to have children, so an expander
		/// shows; ExpandAsync and OnCanExpandChanged remove it. Because it is thread-static, each
		/// thread that reads Empty gets its own instance.
		/// </summary>
		[ThreadStatic]
		public static BrowserItem s_emptyItem;

		/// <summary>
		/// Started when an expansion begins and stopped when it ends. If it ticks first, the item
		/// shows IsExpanding and a spinner, so quick expansions show no progress indicator.
		/// </summary>
		protected DispatcherTimer m_isExpandingTimer;

		/// <summary>
		/// True between BeginInit and EndInit; RebuildEntityIcon does nothing while it is set.
		/// </summary>
		protected bool m_isInitializing;

		/// <summary>
		/// Marks check changes made by this code, such as inheritance from a parent or seeding a
		/// new child. While it is set, coercion does not enforce IsCheckable, and
		/// OnIsCheckedChanged neither clears partial checks nor reports the item to the presenter.
		/// </summary>
		protected bool m_isInternalCheck;

		/// <summary>
		/// Null until assigned, and IsVirtual reads null as true, so by default expansion loads
		/// children through InsertChildrenAsync.
		/// </summary>
		private bool? m_isVirtual;

		/// <summary>
		/// Cache for Path, and m_pathHierarchy below is the cache for PathHierarchy. ResetState
		/// clears both so they are rebuilt from the current parent chain.
		/// </summary>
		private string m_path;

		private string m_pathHierarchy;

		protected EntityBrowserPresenter m_presenter;

		private ICollectionView m_visibleChildren;

		protected IWorkspace m_workspace;

		/// <summary>
		/// Guids of the children accepted by the collection-changed handler. Used to skip
		/// duplicates, to answer Contains, and to exclude entities already present in
		/// InsertChildrenAsync.
		/// </summary>
		private readonly HashSet<Guid> m_setChildren = new HashSet<Guid>();

		private readonly object m_sync = new object();

		protected ObservableCollection<BrowserItem> m_children = new ObservableCollection<BrowserItem>();

		/// <summary>
		/// Cleared by InsertChildrenAsync during bulk insertion so that each added child does not
		/// refresh the view; a single refresh follows in RefreshHasChildren.
		/// </summary>
		private bool m_allowRefresh = true;

		/// <summary>
		/// Creates the placeholder on first access on the current thread. It has no entity, so
		/// IsEmpty is true for it.
		/// </summary>
		public static BrowserItem Empty
		{
			get
			{
				if (BrowserItem.s_emptyItem == null)
				{
					BrowserItem.s_emptyItem = new BrowserItem();
				}
				return BrowserItem.s_emptyItem;
			}
		}

		/// <summary>
		/// Fixed in the static constructor. When false, RefreshHasChildren sends no child-presence
		/// query and does not clear childless children.
		/// </summary>
		private static bool AutoExpandEmptyItems
		{
			get;
			set;
		}

		public virtual bool CanCollapse
		{
			get
			{
				return (bool)base.GetValue(BrowserItem.CanCollapseProperty);
			}
			set
			{
				base.SetValue(BrowserItem.CanCollapseProperty, value);
			}
		}

		public virtual bool CanExpand
		{
			get
			{
				return (bool)base.GetValue(BrowserItem.CanExpandProperty);
			}
			set
			{
				base.SetValue(BrowserItem.CanExpandProperty, value);
			}
		}

		public ObservableCollection<BrowserItem> Children
		{
			get
			{
				return this.m_children;
			}
		}

		public string DebugInfo
		{
			get
			{
				return (string)base.GetValue(BrowserItem.DebugInfoProperty);
			}
			set
			{
				base.SetValue(BrowserItem.DebugInfoProperty, value);
			}
		}

		/// <summary>
		/// Created lazily by the expanding-timer tick and released in Dispose.
		/// </summary>
		public UIElement ExpandingProgressCtl
		{
			get;
			[param: SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Animations are not essential, if they fail, don't crash the application.")]
			private set;
		}

		public bool HasVisibleChildren
		{
			get
			{
				return (bool)base.GetValue(BrowserItem.HasVisibleChildrenProperty);
			}
			private set
			{
				base.SetValue(BrowserItem.HasVisibleChildrenProperty, value);
			}
		}

		public System.Windows.Size IconSize
		{
			get
			{
				return (System.Windows.Size)base.GetValue(BrowserItem.IconSizeProperty);
			}
			set
			{
				base.SetValue(BrowserItem.IconSizeProperty, value);
			}
		}

		public bool IsActive
		{
			get
			{
				return (bool)base.GetValue(BrowserItem.IsActiveProperty);
			}
			protected set
			{
				base.SetValue(BrowserItem.IsActiveProperty, value);
			}
		}

		public bool IsBold
		{
			get
			{
				return (bool)base.GetValue(BrowserItem.IsBoldProperty);
			}
			set
			{
				base.SetValue(BrowserItem.IsBoldProperty, value);
			}
		}

		public bool IsCheckable
		{
			get
			{
				return (bool)base.GetValue(BrowserItem.IsCheckableProperty);
			}
			set
			{
				base.SetValue(BrowserItem.IsCheckableProperty, value);
			}
		}

		public bool IsChecked
		{
			get
			{
				return (bool)base.GetValue(BrowserItem.IsCheckedProperty);
			}
			set
			{
				base.SetValue(BrowserItem.IsCheckedProperty, value);
			}
		}

		public bool IsEmpty
		{
			get
			{
				return this.m_boEntity == null;
			}
		}

		public bool IsExpanded
		{
			get
			{
				return (bool)base.GetValue(BrowserItem.IsExpandedProperty);
			}
			private set
			{
				base.SetValue(BrowserItem.IsExpandedProperty, value);
			}
		}

		public bool IsExpanding
		{
			get
			{
				return (bool)base.GetValue(BrowserItem.IsExpandingProperty);
			}
			set
			{
				base.SetValue(BrowserItem.IsExpandingProperty, value);
			}
		}

		/// <summary>
		/// False when the item has no entity, as with the placeholder.
		/// </summary>
		public virtual bool IsHiddenFromUI
		{
			get
			{
				return this.m_boEntity?.HiddenFromUI ?? false;
			}
		}

		public bool IsHighlighted
		{
			get
			{
				return (bool)base.GetValue(BrowserItem.IsHighlightedProperty);
			}
			set
			{
				base.SetValue(BrowserItem.IsHighlightedProperty, value);
			}
		}

		public bool IsInEditMode
		{
			get
			{
				return (bool)base.GetValue(BrowserItem.IsInEditModeProperty);
			}
			set
			{
				base.SetValue(BrowserItem.IsInEditModeProperty, value);
			}
		}

		public bool IsInMaintenance
		{
			get
			{
				return (bool)base.GetValue(BrowserItem.IsInMaintenanceProperty);
			}
			set
			{
				base.SetValue(BrowserItem.IsInMaintenanceProperty, value);
			}
		}

		public bool IsInDiagnostic
		{
			get
			{
				return (bool)base.GetValue(BrowserItem.IsInDiagnosticProperty);
			}
			set
			{
				base.SetValue(BrowserItem.IsInDiagnosticProperty, value);
			}
		}

		public bool IsPartialChecked
		{
			get
			{
				return (bool)base.GetValue(BrowserItem.IsPartialCheckedProperty);
			}
			set
			{
				base.SetValue(BrowserItem.IsPartialCheckedProperty, value);
			}
		}

		public virtual bool IsPartition
		{
			get
			{
				return false;
			}
		}

		public bool IsRoot
		{
			get
			{
				return this.Parent == null;
			}
		}

		public bool IsSearchResult
		{
			get
			{
				return (bool)base.GetValue(BrowserItem.IsSearchResultProperty);
			}
			internal set
			{
				base.SetValue(BrowserItem.IsSearchResultProperty, value);
			}
		}

		public bool IsSelectable
		{
			get
			{
				return (bool)base.GetValue(BrowserItem.IsSelectableProperty);
			}
			internal set
			{
				base.SetValue(BrowserItem.IsSelectableProperty, value);
			}
		}

		public virtual bool IsShowMore
		{
			get
			{
				return false;
			}
		}

		public bool IsUpdating
		{
			get;
			set;
		}

		public bool IsVirtual
		{
			get
			{
				return this.m_isVirtual.GetValueOrDefault(true);
			}
			set
			{
				this.m_isVirtual = new bool?(value);
			}
		}

		public int Level
		{
			get
			{
				return (int)base.GetValue(BrowserItem.LevelProperty);
			}
			private set
			{
				base.SetValue(BrowserItem.LevelProperty, value);
			}
		}

		public virtual Lantedor.Synergis.Common.Enumerations.ValidFlags MonitoredValidFlags
		{
			get
			{
				return (Lantedor.Synergis.Common.Enumerations.ValidFlags)1703975;
			}
		}

		public BrowserItem Parent
		{
			get
			{
				return (BrowserItem)base.GetValue(BrowserItem.ParentProperty);
			}
			internal set
			{
				base.SetValue(BrowserItem.ParentProperty, value);
			}
		}

		public Guid SpecificPartition
		{
			get;
			set;
		}

		/// <summary>
		/// Built once and cached. A root uses its Name, and a child appends its Name to the
		/// parent's Path. For example, parent "Site" and child "Door" give "SiteDoor", with no
		/// separator. The cache is not rebuilt when Parent or Name changes until ResetState runs.
		/// </summary>
		public string Path
		{
			get
			{
				if (this.m_path == null)
				{
					this.m_path = ((this.Parent == null) ? this.Name : (this.Parent.Path + this.Name));
				}
				return this.m_path;
			}
		}

		/// <summary>
		/// Same caching scheme built from UniqueIdentifier segments. Each segment ends in a
		/// backslash, so segments stay separated.
		/// </summary>
		public string PathHierarchy
		{
			get
			{
				if (this.m_pathHierarchy == null)
				{
					this.m_pathHierarchy = ((this.Parent == null) ? this.UniqueIdentifier : (this.Parent.PathHierarchy + this.UniqueIdentifier));
				}
				return this.m_pathHierarchy;
			}
		}

		/// <summary>
		/// Set by the parent's Collapse from this child's expanded state, and consumed once by the
		/// parent's next ExpandAsync.
		/// </summary>
		private bool ShouldExpandWithParent
		{
			get;
			set;
		}

		public object Sync
		{
			get
			{
				return this.m_sync;
			}
		}

		public ICollectionView VisibleChildren
		{
			get
			{
				return this.m_visibleChildren;
			}
		}

		/// <summary>
		/// Items whose entity supports membership take part in the child-presence query in
		/// RefreshHasChildren; subclasses can override this.
		/// </summary>
		protected virtual bool PreQueryChildren
		{
			get
			{
				return this.m_boEntity != null && this.m_boEntity.SupportsMembership;
			}
		}

		protected EntityBrowserPresenter Presenter
		{
			get
			{
				return this.m_presenter;
			}
		}

		public string ToolTipText
		{
			get
			{
				return (string)base.GetValue(BrowserItem.ToolTipTextProperty);
			}
			protected set
			{
				base.SetValue(BrowserItem.ToolTipTextProperty, value);
			}
		}

		/// <summary>
		/// Null for the placeholder. Otherwise it is the name, a space, the base64 form of the
		/// entity Guid's 16 bytes (24 characters) and a trailing backslash. When the presenter
		/// sorts by type, a two-digit type number is prefixed so type orders first: type 7 and name
		/// "Lobby" give "07Lobby &lt;base64&gt;\". Needs a non-null Presenter.
		/// </summary>
		protected virtual string UniqueIdentifier
		{
			get
			{
				if (this.IsEmpty)
				{
					return null;
				}
				string identifier = Convert.ToBase64String(this.m_entityIdentifier.ToByteArray());
				string name = Utilities.RemoveDiacritics(this.Name);
				return (this.Presenter.Sorting == EntityBrowserSorting.Type) ? string.Format("{0:00}{1} {2}\\", (int)this.Type, name, identifier) : string.Format("{0} {1}\\", name, identifier);
			}
		}

		public bool IsLackingPrivilegeToDrop
		{
			get
			{
				return (bool)base.GetValue(BrowserItem.IsLackingPrivilegeToDropProperty);
			}
			set
			{
				base.SetValue(BrowserItem.IsLackingPrivilegeToDropProperty, value);
			}
		}

		protected bool IsDisposed
		{
			get;
			private set;
		}

		/// <summary>
		/// Registers the dependency properties with their defaults and their change or coercion
		/// callbacks, then reads the UI configuration. AutoExpandEmptyItems starts true and takes
		/// the configured value when a UI configuration exists. It is then forced true if the
		/// compact feature flag is on.
		/// </summary>
		static BrowserItem()
		{
			CanCollapseProperty = DependencyProperty.Register("CanCollapse", typeof(bool), typeof(BrowserItem), new PropertyMetadata(true));
			CanExpandProperty = DependencyProperty.Register("CanExpand", typeof(bool), typeof(BrowserItem), new PropertyMetadata(true, OnPropertyCanExpandChanged));
			DebugInfoProperty = DependencyProperty.Register("DebugInfo", typeof(string), typeof(BrowserItem));
			HasVisibleChildrenProperty = DependencyProperty.Register("HasVisibleChildren", typeof(bool), typeof(BrowserItem), new PropertyMetadata(true));
			IconSizeProperty = DependencyProperty.Register("IconSize", typeof(System.Windows.Size), typeof(BrowserItem), new PropertyMetadata(new System.Windows.Size(16.0, 16.0)));
			IsActiveProperty = DependencyProperty.Register("IsActive", typeof(bool), typeof(BrowserItem), new PropertyMetadata(true, OnPropertyIsActiveChanged));
			IsBoldProperty = DependencyProperty.Register("IsBold", typeof(bool), typeof(BrowserItem), new PropertyMetadata(false));
			IsCheckableProperty = DependencyProperty.Register("IsCheckable", typeof(bool), typeof(BrowserItem), new PropertyMetadata(true));
			IsCheckedProperty = DependencyProperty.Register("IsChecked", typeof(bool), typeof(BrowserItem), new PropertyMetadata(false, OnPropertyIsCheckedChanged, OnPropertyIsCheckedCoerceValue));
			IsExpandedProperty = DependencyProperty.Register("IsExpanded", typeof(bool), typeof(BrowserItem), new PropertyMetadata(false, OnPropertyIsExpandedChanged));
			IsExpandingProperty = DependencyProperty.Register("IsExpanding", typeof(bool), typeof(BrowserItem), new PropertyMetadata(false));
			IsHighlightedProperty = DependencyProperty.Register("IsHighlighted", typeof(bool), typeof(BrowserItem), new UIPropertyMetadata(false));
			IsInEditModeProperty = DependencyProperty.Register("IsInEditMode", typeof(bool), typeof(BrowserItem), new PropertyMetadata(false));
			IsInMaintenanceProperty = DependencyProperty.Register("IsInMaintenance", typeof(bool), typeof(BrowserItem), new PropertyMetadata(false));
			IsInDiagnosticProperty = DependencyProperty.Register("IsInDiagnostic", typeof(bool), typeof(BrowserItem), new PropertyMetadata(false));
			IsPartialCheckedProperty = DependencyProperty.Register("IsPartialChecked", typeof(bool), typeof(BrowserItem), new PropertyMetadata(false, OnPropertyIsPartialCheckedChanged, OnPropertyIsPartialCheckedCoerceValue));
			IsSearchResultProperty = DependencyProperty.Register("IsSearchResult", typeof(bool), typeof(BrowserItem), new PropertyMetadata(false));
			IsSelectableProperty = DependencyProperty.Register("IsSelectable", typeof(bool), typeof(BrowserItem), new PropertyMetadata(false));
			LevelProperty = DependencyProperty.Register("Level", typeof(int), typeof(BrowserItem));
			ParentProperty = DependencyProperty.Register("Parent", typeof(BrowserItem), typeof(BrowserItem), new PropertyMetadata(null, OnPropertyParentChanged));
			ToolTipTextProperty = DependencyProperty.Register("ToolTipText", typeof(string), typeof(EntityItem), new PropertyMetadata(string.Empty));
			IsLackingPrivilegeToDropProperty = DependencyProperty.Register("IsLackingPrivilegeToDrop", typeof(bool), typeof(BrowserItem), new PropertyMetadata(false));
			BrowserItem.ThreadPool = new AsyncThreadPool("BrowserItemThreadPool", 0);
			BrowserItem.AutoExpandEmptyItems = true;
			if (ApplicationConfigurationBase.GetCurrentConfiguration() is UiApplicationConfigurationBase uiApplicationConfigurationBase)
			{
				BrowserItem.AutoExpandEmptyItems = uiApplicationConfigurationBase.Presentation.AutoExpandEmptyItems;
				BrowserItem.s_areAnimationsActive = !uiApplicationConfigurationBase.Animations.Disabled;
			}
			BrowserItem.AutoExpandEmptyItems |= FeatureManager.FeatureAvailabilityManager.IsSecurityCenterCompact;
		}

		/// <summary>
		/// Needs a workspace with a proxy and an entity, otherwise it throws ArgumentNullException.
		/// Initial entity state is copied between BeginInit and EndInit, so the icon-rebuilding
		/// change callbacks do nothing during construction.
		/// </summary>
		public BrowserItem(IWorkspace workspace, IEntityBrowserPresenter presenter, IBOEntity boEntity) : base(workspace.Proxy, boEntity)
		{
			this.m_workspace = workspace;
			if (workspace == null || workspace.Proxy == null || boEntity == null)
			{
				throw new ArgumentNullException();
			}
			// Subscribed before any child can be added, so every insertion passes through the
			// handler.
			this.m_children.CollectionChanged += OnCollectionChildren_CollectionChanged;
			this.m_presenter = (EntityBrowserPresenter)presenter;
			// In compact mode icons are large and rebuilt at once; this runs before BeginInit, so
			// the rebuild is not suppressed.
			if (FeatureManager.FeatureAvailabilityManager.IsSecurityCenterCompact)
			{
				this.m_iconSize = ImageSize.Large;
				this.IconSize = new System.Windows.Size(48.0, 48.0);
				this.RebuildEntityIcon();
			}
			// VisibleChildren exposes this default view of the child collection.
			// HasVisibleChildren reflects whether the presenter's filter lets any child through.
			this.m_visibleChildren = CollectionViewSource.GetDefaultView(this.m_children);
			if (this.m_visibleChildren != null)
			{
				this.m_visibleChildren.Filter = Presenter.FilterEntity;
				this.m_visibleChildren.Refresh();
			}
			try
			{
				this.BeginInit();
				if (this.m_boEntity != null)
				{
					this.m_entityIdentifier = this.m_boEntity.EntityGuid;
					this.IsFederated = this.m_boEntity.Synchronised;
					this.IsOffline = !this.m_boEntity.Running;
					this.HasWarnings = (this.m_boEntity.RunningState == RunningState.Warning);
					this.IsInMaintenance = this.m_boEntity.Maintenance.IsEnabled;
					this.IsInDiagnostic = this.m_boEntity.HasState(States.InDiagnostic);
				}
				this.IsSelectable = this.Presenter.IsSelectable(this);
				if (this.m_visibleChildren != null)
				{
					this.HasVisibleChildren = !this.m_visibleChildren.IsEmpty;
				}
			}
			finally
			{
				this.EndInit();
			}
			// A partition item scopes its descendants to itself; AddChild copies SpecificPartition
			// to non-partition children.
			if (this.IsPartition)
			{
				this.SpecificPartition = base.Guid;
			}
			// This DispatcherTimer constructor starts the timer at once, so it is stopped right
			// away; ExpandAsync starts it when needed.
			this.m_isExpandingTimer = new DispatcherTimer(EntityBrowserBase.EntityBrowserDelayTimer, DispatcherPriority.Normal, OnIsExpandingTimerElapsed, base.Dispatcher);
			this.m_isExpandingTimer?.Stop();
		}

		/// <summary>
		/// Used only to build the Empty placeholder, which has no entity, presenter, child view or
		/// timer.
		/// </summary>
		private BrowserItem()
		{
		}

		public void Dispose()
		{
			this.Dispose(disposing: true);
		}

		/// <summary>
		/// Sets IsDisposed first, so AddChild, ExpandAsync and InsertChildrenAsync stop acting even
		/// while teardown runs. The handler is unsubscribed before Clear, so removing the children
		/// neither notifies the presenter nor resets their Parent.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Animations are not essential, if they fail, don't crash the application.")]
		protected virtual void Dispose(bool disposing)
		{
			this.IsDisposed = true;
			if (disposing)
			{
				this.Parent = null;
				if (this.m_children != null)
				{
					this.m_children.CollectionChanged -= OnCollectionChildren_CollectionChanged;
					this.m_children.Clear();
				}
				if (this.m_visibleChildren != null)
				{
					this.m_visibleChildren.Filter = null;
					this.m_visibleChildren = null;
				}
				if (this.m_isExpandingTimer != null)
				{
					this.m_isExpandingTimer.Stop();
					this.m_isExpandingTimer.Tick -= OnIsExpandingTimerElapsed;
					this.m_isExpandingTimer = null;
				}
				if (this.ExpandingProgressCtl != null)
				{
					// Detaches the spinner from its hosting ContentControl so it can be released
					// with the item.
					this.ExpandingProgressCtl.CommandBindings.Clear();
					this.ExpandingProgressCtl.Visibility = Visibility.Collapsed;
					if (VisualTreeHelper.GetParent(this.ExpandingProgressCtl) is ContentControl contentControl)
					{
						contentControl.Content = null;
					}
					this.ExpandingProgressCtl = null;
				}
				this.m_presenter = null;
			}
		}

		private static void OnPropertyCanExpandChanged(DependencyObject dep, DependencyPropertyChangedEventArgs e)
		{
			if (dep is BrowserItem browserItem)
			{
				browserItem.OnCanExpandChanged();
			}
		}

		private static void OnPropertyIsActiveChanged(DependencyObject dep, DependencyPropertyChangedEventArgs e)
		{
			if (dep is BrowserItem browserItem)
			{
				browserItem.OnIsActiveChanged();
			}
		}

		private static void OnPropertyIsCheckedChanged(DependencyObject dep, DependencyPropertyChangedEventArgs e)
		{
			if (dep is BrowserItem browserItem)
			{
				browserItem.OnIsCheckedChangedInternal();
			}
		}

		private static void OnPropertyIsExpandedChanged(DependencyObject dep, DependencyPropertyChangedEventArgs e)
		{
			if (dep is BrowserItem browserItem)
			{
				browserItem.OnIsExpandedChanged();
			}
		}

		private static void OnPropertyIsPartialCheckedChanged(DependencyObject dep, DependencyPropertyChangedEventArgs e)
		{
			if (dep is BrowserItem browserItem)
			{
				browserItem.OnIsPartialCheckedChanged();
			}
		}

		private static void OnPropertyParentChanged(DependencyObject dep, DependencyPropertyChangedEventArgs e)
		{
			if (dep is BrowserItem browserItem)
			{
				browserItem.OnParentChanged();
			}
		}

		/// <summary>
		/// When expansion is turned off, the placeholder is removed so that no expander is offered.
		/// </summary>
		protected void OnCanExpandChanged()
		{
			if (!this.CanExpand)
			{
				this.RemoveChild(BrowserItem.Empty);
			}
		}

		protected override void OnHasWarningsChanged()
		{
			this.RebuildEntityIcon();
		}

		/// <summary>
		/// Reacts to entity invalidation flags. One bit reloads name, logical id and federation.
		/// Either of two other bits re-reads maintenance and diagnostic state, and updates the icon
		/// directly only if one of them changed. BeginInit keeps the setters' own icon rebuilds
		/// from firing in between.
		/// </summary>
		protected override void OnInvalidated(Lantedor.Synergis.Common.Enumerations.ValidFlags flags)
		{
			base.OnInvalidated(flags);
			if (this.m_boEntity != null)
			{
				try
				{
					this.BeginInit();
					if (flags.HasFlag((Lantedor.Synergis.Common.Enumerations.ValidFlags)131072))
					{
						this.Name = this.RetrieveName();
						this.LogicalId = this.m_boEntity.LogicalID;
						this.IsFederated = this.m_boEntity.Synchronised;
					}
					if ((flags.HasFlag((Lantedor.Synergis.Common.Enumerations.ValidFlags)1) || flags.HasFlag((Lantedor.Synergis.Common.Enumerations.ValidFlags)134217728)) && (this.IsInMaintenance != this.m_boEntity.Maintenance.IsEnabled || this.IsInDiagnostic != this.m_boEntity.HasState(States.InDiagnostic)))
					{
						this.IsInMaintenance = this.m_boEntity.Maintenance.IsEnabled;
						this.IsInDiagnostic = this.m_boEntity.HasState(States.InDiagnostic);
						this.UpdateIcon();
					}
				}
				finally
				{
					this.EndInit();
				}
			}
		}

		protected void OnIsActiveChanged()
		{
			this.RebuildEntityIcon();
		}

		private void OnIsCheckedChangedInternal()
		{
			this.OnIsCheckedChanged();
			this.OnAfterIsCheckedChanged();
		}

		/// <summary>
		/// The presenter's Provider maps an entity Guid to every item showing that entity. The
		/// other copies drop their partial-check state after this one changes.
		/// </summary>
		protected virtual void OnAfterIsCheckedChanged()
		{
			if (this.Presenter != null && this.Presenter.Provider != null && this.Presenter.Provider.TryGetValue(base.Guid, out IList<BrowserItem> value))
			{
				foreach (BrowserItem item in value)
				{
					if (item != this)
					{
						item.RemovePartialCheck();
					}
				}
			}
		}

		/// <summary>
		/// With auto-check on, or with no presenter, the new state is pushed to each child. Without
		/// a presenter this is an internal inherit; otherwise it goes through CheckItemIfNeeded.
		/// Only a user-originated change then recomputes partial checks and reports the item to the
		/// presenter through SetCheck.
		/// </summary>
		protected virtual void OnIsCheckedChanged()
		{
			bool isChecked = this.IsChecked;
			if (this.m_presenter == null || this.m_presenter.AutoCheckChildren)
			{
				foreach (BrowserItem child in this.Children)
				{
					if (this.m_presenter == null)
					{
						child.InheritCheck(isChecked, ignoreCheckStateChange: true);
					}
					else
					{
						this.m_presenter.CheckItemIfNeeded(child);
					}
				}
			}
			if (!this.m_isInternalCheck)
			{
				this.RemovePartialCheck();
			}
			if (!this.m_isInternalCheck)
			{
				this.m_presenter?.SetCheck(this);
			}
		}

		protected virtual void OnIsExpandedChanged()
		{
		}

		/// <summary>
		/// Fires once per expansion because it stops its own timer. The spinner is created at most
		/// once per item, and only when animations are on.
		/// </summary>
		private void OnIsExpandingTimerElapsed(object sender, EventArgs e)
		{
			if (this.ExpandingProgressCtl == null && BrowserItem.s_areAnimationsActive && !this.IsDisposed)
			{
				this.ExpandingProgressCtl = new Lantedor.Windows.Controls.Animations.SpinningBallsAnimation
				{
					Width = 16.0,
					Height = 16.0,
					BallsColor = Brushes.White
				};
			}
			this.m_isExpandingTimer?.Stop();
			this.IsExpanding = true;
		}

		protected override void OnIsFederatedChanged()
		{
			this.RebuildEntityIcon();
		}

		protected override void OnIsOfflineChanged()
		{
			this.RebuildEntityIcon();
		}

		/// <summary>
		/// When the partial mark is cleared from outside, children take the parent's check state as
		/// non-internal changes. Each child therefore runs its own change logic, and partial marks
		/// up the tree are recomputed.
		/// </summary>
		protected void OnIsPartialCheckedChanged()
		{
			if (!this.IsPartialChecked && !this.m_isInternalCheck)
			{
				if (this.m_presenter == null || this.m_presenter.AutoCheckChildren)
				{
					foreach (BrowserItem child in this.Children)
					{
						child.InheritCheck(this.IsChecked, ignoreCheckStateChange: false);
					}
				}
				this.RemovePartialCheck();
			}
		}

		protected override void OnNameChanged()
		{
			base.OnNameChanged();
			this.DebugInfo = this.Name;
			if (string.IsNullOrEmpty(this.ToolTipText))
			{
				this.ToolTipText = this.Name;
			}
		}

		/// <summary>
		/// Level is computed when Parent is assigned: a root is 0, and a child of a level-2 item is
		/// 3.
		/// </summary>
		protected void OnParentChanged()
		{
			if (this.Parent != null)
			{
				this.Level = this.Parent.Level + 1;
			}
			else
			{
				this.Level = 0;
			}
		}

		/// <summary>
		/// Keeps the Guid set, Parent links and presenter membership in step with Children. A Reset
		/// clears the set and asks the presenter to drop this item's children while keeping this
		/// item. An added item whose Guid is already in the set stays in the collection but is
		/// neither re-parented nor registered again.
		/// </summary>
		private void OnCollectionChildren_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			EntityBrowserPresenter presenter = this.Presenter;
			if (e.Action == NotifyCollectionChangedAction.Reset)
			{
				this.m_setChildren.Clear();
				presenter?.RemoveChildren(this, removeRoot: false);
			}
			if (e.NewItems != null)
			{
				foreach (BrowserItem newItem in e.NewItems)
				{
					if (newItem != null && this.m_setChildren.Add(newItem.Guid))
					{
						newItem.Parent = this;
						try
						{
							// The internal flag lets the seeded check state bypass IsCheckable
							// coercion. It also stops the child from reporting itself to the
							// presenter or recomputing partial checks.
							newItem.m_isInternalCheck = true;
							if (this.Presenter == null)
							{
								// Without a presenter, a new child is checked only if this item is
								// fully checked; a partially checked parent gives an unchecked
								// child.
								newItem.IsChecked = (this.IsChecked && !this.IsPartialChecked);
							}
							else
							{
								this.Presenter.CheckItemIfNeeded(newItem);
							}
						}
						finally
						{
							newItem.m_isInternalCheck = false;
						}
						presenter?.AddMember(newItem);
					}
				}
			}
			if (e.OldItems != null)
			{
				foreach (BrowserItem oldItem in e.OldItems)
				{
					if (oldItem != null)
					{
						this.m_setChildren.Remove(oldItem.Guid);
						presenter?.RemoveMember(oldItem, byUser: false, alsoClearUserSelection: true);
						oldItem.Parent = null;
					}
				}
			}
			// Skipped during bulk insertion; RefreshHasChildren does the refresh afterwards.
			if (this.m_allowRefresh && this.m_visibleChildren != null)
			{
				this.m_visibleChildren.Refresh();
				this.HasVisibleChildren = !this.m_visibleChildren.IsEmpty;
			}
		}

		public virtual void OnDoubleClick()
		{
		}

		public void BeginInit()
		{
			this.m_isInitializing = true;
		}

		/// <summary>
		/// Orders by entity identifier; any object that is not a BrowserItem compares as equal (0).
		/// </summary>
		public int CompareTo(object obj)
		{
			if (obj is BrowserItem browserItem)
			{
				return this.m_entityIdentifier.CompareTo(browserItem.m_entityIdentifier);
			}
			return 0;
		}

		public bool Contains(Guid guidChild)
		{
			return this.m_setChildren.Contains(guidChild);
		}

		public void EndInit()
		{
			this.m_isInitializing = false;
		}

		public bool Equals(BrowserItem x, BrowserItem y)
		{
			if (x == y)
			{
				return true;
			}
			if (x == null || y == null)
			{
				return false;
			}
			return x.Equals(y);
		}

		/// <summary>
		/// Hashes by entity identifier; a null argument falls back to the hash of this comparer
		/// instance.
		/// </summary>
		public int GetHashCode(BrowserItem obj)
		{
			if (obj != null)
			{
				return obj.m_entityIdentifier.GetHashCode();
			}
			return this.GetHashCode();
		}

		/// <summary>
		/// Nearest parent first, root last; the list is empty for a root.
		/// </summary>
		public List<BrowserItem> GetParents()
		{
			List<BrowserItem> list = new List<BrowserItem>();
			for (BrowserItem parent = this.Parent; parent != null; parent = parent.Parent)
			{
				list.Add(parent);
			}
			return list;
		}

		/// <summary>
		/// Expands when collapsed and expandable, and collapses when expanded with visible
		/// children; returns true only if one of those started. Expansion is fire-and-forget, so
		/// true does not mean the children are loaded yet.
		/// </summary>
		public virtual bool HandleDoubleClick()
		{
			bool result = false;
			if (!this.IsExpanded && this.CanExpand)
			{
				this.BeginExpand();
				result = true;
			}
			else if (this.IsExpanded && this.CanCollapse && this.HasVisibleChildren)
			{
				this.Collapse();
				result = true;
			}
			return result;
		}

		public virtual void RemoveChild(BrowserItem item)
		{
			this.Children.Remove(item);
		}

		public override string ToString()
		{
			return $"Name: {this.Name}";
		}

		/// <summary>
		/// Linear search by entity identifier, unlike Contains, which looks up the Guid set.
		/// </summary>
		public bool TryGetChild(Guid id, out BrowserItem item)
		{
			foreach (BrowserItem child in this.m_children)
			{
				if (child.m_entityIdentifier == id)
				{
					item = child;
					return true;
				}
			}
			item = null;
			return false;
		}

		/// <summary>
		/// Re-reads entity state between BeginInit and EndInit, so the setters' icon rebuilds are
		/// suppressed, and skips deleted entities. It then refreshes child presence.
		/// </summary>
		public override void Update()
		{
			base.Update();
			if (this.m_boEntity != null && !this.m_boEntity.Deleted)
			{
				try
				{
					this.BeginInit();
					this.IsFederated = this.m_boEntity.Synchronised;
					this.IsOffline = !this.m_boEntity.Running;
					this.HasWarnings = (this.m_boEntity.RunningState == RunningState.Warning);
					this.IsInMaintenance = this.m_boEntity.Maintenance.IsEnabled;
					this.IsInDiagnostic = this.m_boEntity.HasState(States.InDiagnostic);
					this.RefreshHasChildren();
				}
				finally
				{
					this.EndInit();
				}
			}
		}

		/// <summary>
		/// Update entity item tooltip
		/// </summary>
		public virtual async Task UpdateToolTipText()
		{
			// Acts only when logged on. Name is read on the calling thread before Task.Run, so the
			// background call uses a local copy; the result is assigned after the await.
			if (this.Proxy != null && this.Proxy.Login.IsLoggedOn)
			{
				string toolTip = string.Empty;
				string name = this.Name;
				await Task.Run(delegate
				{
					toolTip = EntityHelper.GetEntityMaintenanceTooltip(this.m_boEntity, name, this.m_workspace);
				});
				this.ToolTipText = toolTip;
			}
		}

		/// <summary>
		/// A disposed parent disposes the child instead of keeping it. Adding goes through the
		/// collection-changed handler, which sets Parent and registers the child. Non-partition
		/// children inherit the parent's partition scope, while a partition child keeps its own.
		/// </summary>
		public void AddChild(BrowserItem childItem)
		{
			if (this.IsDisposed)
			{
				childItem.Dispose();
				return;
			}
			this.Children.Add(childItem);
			if (!childItem.IsPartition)
			{
				childItem.SpecificPartition = this.SpecificPartition;
			}
		}

		/// <summary>
		/// Children stay in the collection, but they are collapsed recursively and removed from the
		/// presenter's members. Each child records whether it was expanded in
		/// ShouldExpandWithParent, so the next ExpandAsync re-expands it. IsClearingFilter is
		/// forced on during the loop and then restored to its previous value.
		/// </summary>
		public virtual void Collapse()
		{
			if (!this.IsDisposed && !this.IsEmpty && this.HasVisibleChildren && this.CanCollapse && this.IsExpanded)
			{
				bool isClearingFilter = this.m_presenter.IsClearingFilter;
				this.m_presenter.IsClearingFilter = true;
				foreach (BrowserItem child in this.Children)
				{
					child.ShouldExpandWithParent = child.IsExpanded;
					child.Collapse();
					this.m_presenter.RemoveMember(child, byUser: true, alsoClearUserSelection: false);
				}
				this.m_presenter.DoUpdateParentCheck();
				this.m_presenter.IsClearingFilter = isClearingFilter;
				this.IsExpanded = false;
			}
		}

		public void BeginExpand()
		{
			this.BeginExpand(CancellationToken.None);
		}

		/// <summary>
		/// Starts ExpandAsync without awaiting it; an exception thrown while starting is written to
		/// the console and not rethrown.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "We want to swallow exception at root of task.")]
		public void BeginExpand(CancellationToken ct)
		{
			try
			{
				TaskEx.FireAndForget(this.ExpandAsync(ct));
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex);
			}
		}

		public async Task ExpandAsync()
		{
			await this.ExpandAsync(CancellationToken.None);
		}

		/// <summary>
		/// Does nothing if the item is disposed, is the placeholder, cannot expand, or is already
		/// expanded or expanding. Otherwise it removes the placeholder, loads children when
		/// IsVirtual, then registers each child the presenter does not yet hold, re-expanding
		/// children marked by Collapse. IsExpanded is set only if no exception escapes, while
		/// IsExpanding and the timer are reset either way.
		/// </summary>
		public virtual async Task ExpandAsync(CancellationToken ct)
		{
			ct.ThrowIfCancellationRequested();
			if (!this.IsDisposed && !this.IsEmpty && this.CanExpand && !this.IsExpanded && !this.IsExpanding)
			{
				this.m_isExpandingTimer?.Start();
				try
				{
					// Removed first so the placeholder does not sit among the real children.
					this.RemoveChild(BrowserItem.Empty);
					if (this.IsVirtual)
					{
						await this.InsertChildrenAsync(ct);
						ct.ThrowIfCancellationRequested();
					}
					foreach (BrowserItem child in this.Children)
					{
						// Children kept through a Collapse are still in the collection but no
						// longer presenter members, so they are registered again here.
						if (!this.m_presenter.ContainsMember(child))
						{
							this.m_presenter.CheckItemIfNeeded(child);
							this.m_presenter.AddMember(child);
							if (child.ShouldExpandWithParent)
							{
								child.ShouldExpandWithParent = false;
								child.BeginExpand();
							}
						}
					}
				}
				finally
				{
					this.m_isExpandingTimer?.Stop();
					this.IsExpanding = false;
				}
				this.IsExpanded = true;
			}
		}

		/// <summary>
		/// Follows Parent links to the topmost ancestor; an item without a parent gets null, not
		/// itself.
		/// </summary>
		protected BrowserItem GetRoot()
		{
			BrowserItem parent = this.Parent;
			BrowserItem result = parent;
			while (parent != null)
			{
				result = parent;
				parent = result.Parent;
			}
			return result;
		}

		protected async Task InsertChildrenAsync(CancellationToken ct)
		{
			ct.ThrowIfCancellationRequested();
			await this.InsertChildrenAsync(new List<Guid>(), ct);
			ct.ThrowIfCancellationRequested();
		}

		/// <summary>
		/// Brings Children in line with the entity's current child ids, with includedChildren added
		/// to the ids from InternalExpandAsync. Lookup and prefetch run on the shared thread pool.
		/// Entities not yet present that pass the presenter filters become new children. Children
		/// whose Guid is no longer in the set are removed, and children that were already present
		/// are updated.
		/// </summary>
		protected virtual async Task InsertChildrenAsync(IEnumerable<Guid> includedChildren, CancellationToken ct)
		{
			if (this.IsDisposed)
			{
				return;
			}
			ct.ThrowIfCancellationRequested();
			HashSet<Guid> children = null;
			await BrowserItem.ThreadPool.RunAsync(async delegate
			{
				children = await this.InternalExpandAsync(ct);
				ct.ThrowIfCancellationRequested();
				if (children != null)
				{
					foreach (Guid item in includedChildren)
					{
						if (!children.Contains(item))
						{
							children.Add(item);
						}
					}
					await this.PrefetchEntitiesAsync(children, ct);
					ct.ThrowIfCancellationRequested();
				}
			});
			ct.ThrowIfCancellationRequested();
			if (children != null && !this.IsDisposed)
			{
				this.m_allowRefresh = false;
				HashSet<Guid> createdChildren = new HashSet<Guid>();
				HashSet<Guid> other = new HashSet<Guid>(this.m_setChildren);
				foreach (Guid childGuid in children)
				{
					if (this.IsDisposed)
					{
						return;
					}
					// Skips entities already among the children and those the presenter excludes.
					if (!other.Contains(childGuid) && (this.Presenter.ExcludedEntities == null || !this.Presenter.ExcludedEntities.Contains(childGuid)))
					{
						IBOEntity entity = this.m_proxy.EntityManager.GetEntity<IBOEntity>(childGuid);
						// The entity must exist, pass the presenter's synchronized and shared
						// settings, not be hidden, and be accepted by the provider. When a
						// partition scope is set and this item is not itself a partition, the
						// entity must also belong to that partition.
						if (entity != null && (this.Presenter.AllowSynchronizedEntities || !entity.Synchronised) && (this.Presenter.AllowSharedEntities || !entity.Shared) && !entity.HiddenFromUI && (!(this.SpecificPartition != Guid.Empty) || this.IsPartition || entity.Partitions.Contains(this.SpecificPartition)) && this.m_presenter.Provider.CanInsertEntity(entity))
						{
							BrowserItem browserItem = this.m_presenter.Provider.CreateBrowserItem(entity);
							if (browserItem != null)
							{
								this.AddChild(browserItem);
								createdChildren.Add(childGuid);
							}
						}
					}
				}
				this.m_allowRefresh = true;
				this.RefreshHasChildren();
				// Iterates a copy, because removing from Children while enumerating it would
				// invalidate the enumerator.
				BrowserItem[] childrenCopy = new BrowserItem[this.Children.Count];
				this.Children.CopyTo(childrenCopy, 0);
				foreach (BrowserItem child in childrenCopy)
				{
					if (!children.Contains(child.Guid))
					{
						try
						{
							// IsUpdating is true for the child while its removal passes through
							// the collection-changed handler and the presenter.
							child.IsUpdating = true;
							this.RemoveChild(child);
						}
						finally
						{
							child.IsUpdating = false;
						}
					}
				}
				foreach (BrowserItem child in this.Children)
				{
					if (!createdChildren.Contains(child.Guid))
					{
						child.Update();
					}
				}
			}
		}

		/// <summary>
		/// Default child source: the entity's hierarchical children when it supports membership,
		/// otherwise an empty set. Both are returned as already-completed tasks; subclasses may
		/// override.
		/// </summary>
		protected virtual Task<HashSet<Guid>> InternalExpandAsync(CancellationToken ct)
		{
			ct.ThrowIfCancellationRequested();
			if (this.m_boEntity != null && this.m_boEntity.SupportsMembership)
			{
				List<Guid> hierarchicalChildren = this.m_boEntity.HierarchicalChildren;
				if (hierarchicalChildren != null)
				{
					return Task.FromResult(new HashSet<Guid>(hierarchicalChildren));
				}
			}
			return Task.FromResult(new HashSet<Guid>());
		}

		/// <summary>
		/// Non-checkable items stay unchecked unless the change is internal.
		/// </summary>
		protected virtual bool OnIsCheckedCoerceValue(bool value)
		{
			if (!this.IsCheckable && !this.m_isInternalCheck)
			{
				return false;
			}
			return value;
		}

		/// <summary>
		/// Loads child data in stages. First comes a standard prefetch so the entities exist in the
		/// entity manager, then one query with a per-child flag set from GetChildPrefetchFlags. A
		/// second query covers related entities: the camera operation behind camera devices and the
		/// group holding each access point. It ends by switching to the item's dispatcher.
		/// </summary>
		protected virtual async Task PrefetchEntitiesAsync(IEnumerable<Guid> lst, CancellationToken ct)
		{
			ct.ThrowIfCancellationRequested();
			if (lst == null)
			{
				throw new ArgumentNullException();
			}
			List<Guid> devices = new List<Guid>();
			List<Guid> accessPoints = new List<Guid>();
			await PrefetchHelper.PrefetchEntitiesStandardAsync(this.m_proxy, lst, (Lantedor.Synergis.Common.Enumerations.ValidFlags)1).NoCapture();
			ct.ThrowIfCancellationRequested();
			EntityGuidQuery entityGuidQuery = new EntityGuidQuery();
			foreach (Guid item in lst)
			{
				IBOEntity entity = this.m_proxy.EntityManager.GetEntity<IBOEntity>(item);
				if (entity != null)
				{
					Lantedor.Synergis.Common.Enumerations.ValidFlags childPrefetchFlags = this.GetChildPrefetchFlags(entity);
					entityGuidQuery.AddQuery(item, entity.Type, childPrefetchFlags);
					if (entity.Type == EntityType.Device)
					{
						IBODevice device = (IBODevice)entity;
						// Only camera devices are collected; their encoder's CameraId is queried
						// below.
						if (device.DeviceType == DeviceType.Camera)
						{
							devices.Add(device.EntityGuid);
						}
					}
					if (entity.Type == EntityType.AccessPoint)
					{
						accessPoints.Add(entity.EntityGuid);
					}
				}
			}
			await this.Proxy.EntityManager.EntityQueryAsync(entityGuidQuery).NoCapture();
			ct.ThrowIfCancellationRequested();
			EntityGuidQuery relatedEntitiesQuery = new EntityGuidQuery();
			foreach (Guid deviceGuid in devices)
			{
				IBOVideoEncoderDevice encoder = this.m_proxy.EntityManager.GetEntity<IBOVideoEncoderDevice>(deviceGuid);
				if (encoder != null && encoder.CameraId != Guid.Empty)
				{
					relatedEntitiesQuery.AddQuery(encoder.CameraId, EntityType.CameraOperation, (Lantedor.Synergis.Common.Enumerations.ValidFlags)131618);
				}
			}
			foreach (Guid accessPointGuid in accessPoints)
			{
				IBOAccessPoint accessPoint = this.m_proxy.EntityManager.GetEntity<IBOAccessPoint>(accessPointGuid);
				if (accessPoint != null)
				{
					IBOEntity accessPointGroup = this.m_proxy.EntityManager.GetEntity<IBOEntity>(accessPoint.GetParentAPG());
					if (accessPointGroup != null && accessPointGroup.Type == EntityType.AccessPointGroup)
					{
						relatedEntitiesQuery.AddQuery(accessPointGroup.EntityGuid, accessPointGroup.Type, (Lantedor.Synergis.Common.Enumerations.ValidFlags)1056);
					}
				}
			}
			// The related query is sent only if at least one camera or access point group was
			// found.
			if (relatedEntitiesQuery.QueryData.Count > 0)
			{
				await this.Proxy.EntityManager.EntityQueryAsync(relatedEntitiesQuery).NoCapture();
				ct.ThrowIfCancellationRequested();
			}
			await TaskEx.SwitchToThread(base.Dispatcher);
		}

		/// <summary>
		/// Skipped while initializing, when there is no proxy or entity, or when the entity is
		/// deleted.
		/// </summary>
		protected virtual void RebuildEntityIcon()
		{
			if (this.m_proxy != null && this.m_boEntity != null && !this.m_isInitializing && !this.m_boEntity.Deleted)
			{
				this.UpdateIcon();
			}
		}

		/// <summary>
		/// Runs only when auto-expanding is on and this item is expanded and pre-queries. One query
		/// asks which children's entities have children of the presenter's types, and it is sent
		/// only if some child is collapsed and pre-queries. A child with children is reloaded if
		/// expanded, or given the placeholder if collapsed; a child without is cleared. The visible
		/// view is refreshed in every case.
		/// </summary>
		protected void RefreshHasChildren()
		{
			if (BrowserItem.AutoExpandEmptyItems && this.PreQueryChildren && this.IsExpanded)
			{
				List<Guid> list = new List<Guid>();
				foreach (BrowserItem child in this.m_children)
				{
					if (!child.IsExpanded && child.PreQueryChildren)
					{
						list.Add(child.Guid);
					}
				}
				if (list.Count != 0)
				{
					EntityChildPresenceQuery entityChildPresenceQuery = new EntityChildPresenceQuery();
					entityChildPresenceQuery.EntityTypes.AddRange(this.Presenter.EntityTypes);
					entityChildPresenceQuery.ParentEntities.AddRange(this.m_setChildren);
					entityChildPresenceQuery.ExcludeHiddenFromUIEntities = true;
					// Offline entities are excluded unless the presenter shows them.
					entityChildPresenceQuery.ExcludeOfflineEntities = !this.Presenter.AreOfflineEntitiesShown;
					List<Guid> result = new List<Guid>();
					SystemError error = null;
					int extraDataRowCount = 0;
					if (this.Proxy.EntityManager.EntityQuery(entityChildPresenceQuery, ref result, ref error, ref extraDataRowCount))
					{
						HashSet<Guid> hasChildren = new HashSet<Guid>(result);
						foreach (BrowserItem child in this.Children)
						{
							if (!child.PreQueryChildren)
							{
								continue;
							}
							if (hasChildren.Contains(child.Guid))
							{
								if (child.IsExpanded)
								{
									child.BeginCompleteExpand();
								}
								else
								{
									// Adding the shared placeholder makes the collapsed child show
									// an expander without loading its children.
									child.Children.Add(BrowserItem.Empty);
								}
							}
							else if (BrowserItem.AutoExpandEmptyItems)
							{
								// Clearing also removes any placeholder, so a child with nothing
								// below it shows no expander.
								child.Children.Clear();
							}
						}
					}
				}
			}
			if (this.m_visibleChildren != null)
			{
				this.m_visibleChildren.Refresh();
				this.HasVisibleChildren = !this.m_visibleChildren.IsEmpty;
			}
		}

		/// <summary>
		/// When ignoreCheckStateChange is true the change is internal: it skips IsCheckable
		/// coercion and the presenter report. The flag is reset to false afterwards in every case.
		/// </summary>
		protected internal void InheritCheck(bool isChecked, bool ignoreCheckStateChange = true)
		{
			try
			{
				this.m_isInternalCheck = ignoreCheckStateChange;
				this.IsChecked = isChecked;
			}
			finally
			{
				this.m_isInternalCheck = false;
			}
		}

		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Under development, catching all to prevent crash")]
		protected internal void BeginCompleteExpand()
		{
			this.BeginCompleteExpand(new List<Guid>());
		}

		/// <summary>
		/// Starts CompleteExpandAsync without awaiting it and with no cancellation.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Under development, catching all to prevent crash")]
		protected internal void BeginCompleteExpand(IEnumerable<Guid> includedChildren)
		{
			TaskEx.FireAndForget(this.CompleteExpandAsync(includedChildren, CancellationToken.None));
		}

		protected internal async Task CompleteExpandAsync()
		{
			await this.CompleteExpandAsync(new List<Guid>(), default(CancellationToken));
		}

		protected internal async Task CompleteExpandAsync(CancellationToken ct)
		{
			ct.ThrowIfCancellationRequested();
			await this.CompleteExpandAsync(new List<Guid>(), ct);
		}

		/// <summary>
		/// Unlike ExpandAsync it has no guards, so it always resyncs children and sets IsExpanded,
		/// even when the item is already expanded. New children reach the presenter through the
		/// collection-changed handler.
		/// </summary>
		protected internal async Task CompleteExpandAsync(IEnumerable<Guid> includedChildren, CancellationToken ct = default(CancellationToken))
		{
			ct.ThrowIfCancellationRequested();
			await this.InsertChildrenAsync(includedChildren, ct);
			ct.ThrowIfCancellationRequested();
			this.IsExpanded = true;
		}

		/// <summary>
		/// Clears the cached paths; call it after Name or Parent changes so Path and PathHierarchy
		/// are rebuilt.
		/// </summary>
		internal void ResetState()
		{
			this.m_path = null;
			this.m_pathHierarchy = null;
		}

		/// <summary>
		/// Starts from a base flag set, then adds one bit for types in the global hierarchical list
		/// and another bit for all other types. Per-type adjustments follow: three types add a bit,
		/// and SecurityRole removes one from the result.
		/// </summary>
		protected virtual Lantedor.Synergis.Common.Enumerations.ValidFlags GetChildPrefetchFlags(IBOEntity child)
		{
			Lantedor.Synergis.Common.Enumerations.ValidFlags validFlags = (Lantedor.Synergis.Common.Enumerations.ValidFlags)84018722;
			if (Define.GlobalTypes.HierarchichalEntityTypes.Contains(child.Type))
			{
				validFlags |= (Lantedor.Synergis.Common.Enumerations.ValidFlags)1048576;
			}
			else
			{
				validFlags |= (Lantedor.Synergis.Common.Enumerations.ValidFlags)8;
			}
			switch (child.Type)
			{
			case EntityType.AccessPoint:
				validFlags |= (Lantedor.Synergis.Common.Enumerations.ValidFlags)8;
				break;
			case EntityType.HardwareManufacturer:
				validFlags |= (Lantedor.Synergis.Common.Enumerations.ValidFlags)33554432;
				break;
			case EntityType.Network:
				validFlags |= (Lantedor.Synergis.Common.Enumerations.ValidFlags)16;
				break;
			case EntityType.SecurityRole:
				validFlags &= ~(Lantedor.Synergis.Common.Enumerations.ValidFlags)2;
				break;
			}
			return validFlags;
		}

		/// <summary>
		/// Partial marks are forced off when a presenter exists and does not auto-check parents.
		/// </summary>
		protected virtual bool OnIsPartialCheckedCoerceValue(bool value)
		{
			if (this.m_presenter != null && !this.m_presenter.AutoCheckParent)
			{
				return false;
			}
			return value;
		}

		/// <summary>
		/// Clears the mark on this item and all descendants, then recomputes each ancestor. An
		/// ancestor is partial if any child of a type the presenter lists is partial or differs
		/// from it in check state. For example, a checked parent with one checked and one unchecked
		/// child becomes partial. Needs a non-null Presenter when there is a parent.
		/// </summary>
		protected virtual void RemovePartialCheck()
		{
			this.IsPartialChecked = false;
			this.RemoveChildPartialCheck(this);
			for (BrowserItem parent = this.Parent; parent != null; parent = parent.Parent)
			{
				bool isPartialChecked = false;
				foreach (BrowserItem child in parent.Children)
				{
					if (child.Entity != null && this.Presenter.EntityTypes.Contains(child.Entity.Type) && (child.IsPartialChecked || child.IsChecked != parent.IsChecked))
					{
						isPartialChecked = true;
						break;
					}
				}
				parent.IsPartialChecked = isPartialChecked;
			}
		}

		/// <summary>
		/// The static coercion callbacks forward to virtual instance methods, so subclasses can
		/// override the rules.
		/// </summary>
		private static object OnPropertyIsCheckedCoerceValue(DependencyObject dep, object baseValue)
		{
			if (dep is BrowserItem browserItem)
			{
				return browserItem.OnIsCheckedCoerceValue((bool)baseValue);
			}
			return baseValue;
		}

		private static object OnPropertyIsPartialCheckedCoerceValue(DependencyObject dep, object baseValue)
		{
			if (dep is BrowserItem browserItem)
			{
				return browserItem.OnIsPartialCheckedCoerceValue((bool)baseValue);
			}
			return baseValue;
		}

		/// <summary>
		/// Recursive depth-first walk over Children, clearing every descendant's partial mark.
		/// </summary>
		private void RemoveChildPartialCheck(BrowserItem item)
		{
			foreach (BrowserItem child in item.Children)
			{
				child.IsPartialChecked = false;
				this.RemoveChildPartialCheck(child);
			}
		}

	}
}
