/*
 * A WPF user control for picking one or more entities from a workspace's datastore proxy.
 * SelectedEntities holds the chosen Guids, and UpdateSelection rebuilds EntityItems from it for
 * display in the combo box or list box. Entities are chosen through the embedded combo box in
 * simple mode, or through an EntityBrowserModalPopup or modal EntityBrowserDlg launched by the Add
 * command. The m_isUpdating flag keeps these paths from re-entering one another while collections
 * are rewritten. Call Initialize with a workspace before anything else; until then most handlers
 * do nothing, and proxy invalidation and removal events reach the control only after it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform.Windows.Controls;
using Lantedor.Platform.Windows.Controls.Filters;
using Lantedor.Collections;
using Lantedor.Platform.Windows.Controls.Search.Providers;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Windows.Data;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Lantedor.Platform.Windows.Controls
{
    public partial class EntitySelector : UserControl, IDisposable
    {
        #region Public properties

        /// <summary>
        /// Dependency property with no explicit metadata, so it defaults to false.
        /// </summary>
        public static readonly DependencyProperty AllowNameFilteringProperty =
            DependencyProperty.Register(nameof(AllowNameFiltering), typeof(bool), typeof(EntitySelector));

        public bool AllowNameFiltering
        {
            get { return (bool)GetValue(AllowNameFilteringProperty); }
            set { SetValue(AllowNameFilteringProperty, value); }
        }

        /// <summary>
        /// Plain CLR property that the constructor sets to true. When false, synchronised entities
        /// cannot be removed or changed as the single selection, and the flag is passed on to the
        /// combo box and browser dialogs.
        /// </summary>
        public bool AllowSynchronizedEntities { get; set; }

        /// <summary>
        /// Read by UpdateMode: when true, the advanced toggle is not unchecked just because one
        /// item or none is shown.
        /// </summary>
        internal static readonly DependencyProperty AlwaysAllowAdvancedModeProperty =
            DependencyProperty.Register(nameof(AlwaysAllowAdvancedMode), typeof(bool), typeof(EntitySelector));

        public bool AlwaysAllowAdvancedMode
        {
            get { return (bool)GetValue(AlwaysAllowAdvancedModeProperty); }
            set { SetValue(AlwaysAllowAdvancedModeProperty, value); }
        }

        /// <summary>
        /// Chooses which browser the Add command opens: true opens the non-modal
        /// EntityBrowserModalPopup, false opens the modal EntityBrowserDlg.
        /// </summary>
        internal static readonly DependencyProperty CanConfigureProperty =
            DependencyProperty.Register(nameof(CanConfigure), typeof(bool), typeof(EntitySelector));

        public bool CanConfigure
        {
            get { return (bool)GetValue(CanConfigureProperty); }
            set { SetValue(CanConfigureProperty, value); }
        }

        /// <summary>
        /// Defaults to true. UpdateSelection resets it to true on every pass and sets it to false
        /// when the single selected entity is synchronised and AllowSynchronizedEntities is false.
        /// </summary>
        internal static readonly DependencyProperty CanChangeSingleSelectionProperty =
            DependencyProperty.Register(nameof(CanChangeSingleSelection), typeof(bool), typeof(EntitySelector), new PropertyMetadata(true));

        /// <summary>
        /// Only this class can set it, through the private setter. Outside code can only read or
        /// bind to it.
        /// </summary>
        internal bool CanChangeSingleSelection
        {
            get { return (bool)GetValue(CanChangeSingleSelectionProperty); }
            private set { SetValue(CanChangeSingleSelectionProperty, value); }
        }

        /// <summary>
        /// Forwards straight to the combo box, so no value is stored on the selector.
        /// </summary>
        public string EmptySelectionMessage
        {
            get => m_entityComboBox.EmptySelectionMessage;
            set => m_entityComboBox.EmptySelectionMessage = value;
        }

        /// <summary>
        /// Collection of entities to select from
        /// </summary>
        public RangeObservableCollection<EntityItem> EntityItems { get; } = new RangeObservableCollection<EntityItem>();

        /// <summary>
        /// Collection of entities to exclude from selection
        /// </summary>
        public RangeObservableCollection<Guid> ExcludedEntitites { get; } = new RangeObservableCollection<Guid>();

        /// <summary>
        /// Get-only and never assigned in this class body, so its value must come from elsewhere in
        /// the partial class.
        /// </summary>
        public ICollectionView FilteredEntityItems { get; }

        /// <summary>
        /// The custom entity types to show
        /// </summary>
        public IEntityTypeCollectionData EntityTypes { get; set; }

        /// <summary>
        /// The metadata routes every change through OnIsDialogOpenPropertyChanged, which raises
        /// IsDialogOpenChanged.
        /// </summary>
        internal static readonly DependencyProperty IsDialogOpenProperty = DependencyProperty.Register(
            nameof(IsDialogOpen),
            typeof(bool),
            typeof(EntitySelector),
            new PropertyMetadata(OnIsDialogOpenPropertyChanged));

        /// <summary>
        /// Set to true only while the modal EntityBrowserDlg is shown. The non-modal popup path
        /// never sets it.
        /// </summary>
        public bool IsDialogOpen
        {
            get { return (bool)GetValue(IsDialogOpenProperty); }
            private set { SetValue(IsDialogOpenProperty, value); }
        }

        /// <summary>
        /// Height of the listbox portion of the entity selector if it can grow
        /// </summary>
        public double ListHeight
        {
            // Maps to the list box MinHeight, not its Height, so the list can still grow past this
            // value.
            get { return m_entityListBox.MinHeight; }
            set { m_entityListBox.MinHeight = value; }
        }

        /// <summary>
        /// Maximum number of entities to select
        /// </summary>
        public static readonly DependencyProperty MaximumSelectionCountProperty =
            DependencyProperty.Register(nameof(MaximumSelectionCount), typeof(int), typeof(EntitySelector), new PropertyMetadata(int.MaxValue));
        /// <summary>
        /// The default of int.MaxValue means no limit. The Add command's CanExecute compares
        /// SelectedEntities.Count against this value.
        /// </summary>
        public int MaximumSelectionCount
        {
            get => (int)GetValue(MaximumSelectionCountProperty);
            set => SetValue(MaximumSelectionCountProperty, value);
        }

        /// <summary>
        /// The entity types that user can select at once, while showing the browser
        /// </summary>
        public IEntityTypeCollection SelectableEntityTypes { get; set; }

        /// <summary>
        /// Collection of entities selected
        /// </summary>
        public RangeObservableCollection<Guid> SelectedEntities { get; } = new RangeObservableCollection<Guid>();

        /// <summary>
        /// The provider related to the Browser Mode
        /// </summary>
        public EntityBrowserProvider Provider
        {
            // Reading this property also initialises the combo box through InitializeBrowser, so
            // the first read has side effects.
            get
            {
                InitializeBrowser();
                return m_entityComboBox.Provider;
            }
        }

        /// <summary>
        /// The type of view to use
        /// </summary>
        public Type ViewType { get; set; }

        /// <summary>
        /// Entity Search Provider property.
        /// </summary>
        public SearchProviderBase SearchProvider
        {
            // Forwards to the combo box without storing a copy.
            get => m_entityComboBox.SearchProvider;
            set => m_entityComboBox.SearchProvider = value;
        }
        /// <summary>
        /// Whether or not the entity browser set should exclude the selected entities from the browser
        /// </summary>
        public static readonly DependencyProperty ShouldExcludeSelectedEntitiesProperty =
            DependencyProperty.Register(nameof(ShouldExcludeSelectedEntities), typeof(bool), typeof(EntitySelector), new PropertyMetadata(true));
        /// <summary>
        /// Defaults to true. When true, the Add command passes the current selection to the browser
        /// as excluded entities so they cannot be picked again.
        /// </summary>
        public bool ShouldExcludeSelectedEntities
        {
            get => (bool)GetValue(ShouldExcludeSelectedEntitiesProperty);
            set => SetValue(ShouldExcludeSelectedEntitiesProperty, value);
        }

        /// <summary>
        /// Only show the advanced mode
        /// </summary>
        public static readonly DependencyProperty ShowAdvancedModeOnlyProperty =
            DependencyProperty.Register(nameof(ShowAdvancedModeOnly), typeof(bool), typeof(EntitySelector));
        /// <summary>
        /// When true, UpdateMode returns at once and never changes the simple/advanced toggle.
        /// </summary>
        public bool ShowAdvancedModeOnly
        {
            get => (bool)GetValue(ShowAdvancedModeOnlyProperty);
            set => SetValue(ShowAdvancedModeOnlyProperty, value);
        }

        /// <summary>
        /// The constructor sets it to true. When false, the Remove command stays disabled if it
        /// would empty the selection, and the value is passed to the combo box.
        /// </summary>
        public bool IsEmptyGuidAllowed { get; set; }

        #endregion Public properties

        #region Events

        /// <summary>
        /// Occurs before executing a query
        /// </summary>
        public event EventHandler<BeforeQueryLaunchedEventArgs> BeforeQueryLaunched;

        /// <summary>
        /// Dropdown closed event
        /// </summary>
        public event EventHandler ComboEntityBrowserDropDownClosed;

        /// <summary>
        /// Dropdown opened event
        /// </summary>
        public event EventHandler ComboEntityBrowserDropDownOpened;

        /// <summary>
        /// This event is raised when the IsDialogOpen property is changed.
        /// </summary>
        public event EventHandler<Boolean> IsDialogOpenChanged;

        /// <summary>
        /// This event is raised when the selected entities have been updated.
        /// </summary>
        public event EventHandler<EventArgs> SelectedEntititesChanged;

        #endregion Events

        #region Members

        /// <summary>
        /// True only while Refresh runs. It stops combo box selection changes caused by a refresh
        /// from raising SelectedEntititesChanged.
        /// </summary>
        private bool m_isRefreshing;
        /// <summary>
        /// Re-entrancy guard. While true, changes to SelectedEntities do not trigger
        /// UpdateSelection, and combo box selection changes are ignored, so rebuilding one
        /// collection cannot loop back through the other.
        /// </summary>
        private bool m_isUpdating;
        /// <summary>
        /// Null until Initialize is called. Most handlers and methods check it, or its Proxy, and
        /// do nothing while it is missing.
        /// </summary>
        private IWorkspace m_workspace;

        #endregion Members

        #region Construction / Destruction

        /// <summary>
        /// Constructor
        /// </summary>
        public EntitySelector()
        {
            // The defaults are set before InitializeComponent so that markup-set values, applied
            // during InitializeComponent, override them.
            AllowSynchronizedEntities = true;
            IsEmptyGuidAllowed = true;
            InitializeComponent();

            EntityTypes = new EntityTypeCollectionData();
            SelectableEntityTypes = new EntityTypeCollection();
            // From here on, any outside edit to SelectedEntities rebuilds the displayed items
            // through UpdateSelection, unless m_isUpdating is set.
            SelectedEntities.CollectionChanged += OnSelectedEntitiesCollectionChanged;
        }

        /// <summary>
        /// Unsubscribe events and dispose as needed
        /// </summary>
        public void Dispose()
        {
            // Removing a handler that was never added is harmless, so this is fine even if
            // InitializeBrowser never ran and the combo box handler was never attached.
            m_entityComboBox.SelectionChanged -= OnEntityComboBoxSelectionChanged;
            m_entityComboBox.BeforeQueryLaunched -= OnBeforeQueryLaunched;
            m_entityComboBox.Dispose();

            m_entityListBox.Dispose();

            SelectedEntities.CollectionChanged -= OnSelectedEntitiesCollectionChanged;

            UnsubscribeProxy();
        }

        /// <summary>
        /// Static callback required by the dependency property system. It forwards to the instance
        /// so the instance event can be raised.
        /// </summary>
        private static void OnIsDialogOpenPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var entitySelector = d as EntitySelector;
            entitySelector?.OnIsDialogOpenChanged();
        }

        #endregion Construction / Destruction

        #region Event handlers

        /// <summary>
        /// React to the browser query before launch
        /// </summary>
        private void OnBeforeQueryLaunched(object sender, BeforeQueryLaunchedEventArgs e)
        {
            // Forwards the arguments object unchanged, so subscribers can change the query before
            // the browser runs it.
            if (BeforeQueryLaunched != null)
            {
                BeforeQueryLaunched(this, e);
            }
        }

        /// <summary>
        /// Checks if browser popup is closed. If so verifies the updates if any
        /// </summary>
        private void OnBrowserPopupClosed(object sender, EventArgs eventArgs)
        {
            // Runs when the non-modal popup closes, whether it was confirmed or not. It merges the
            // popup's choices into SelectedEntities and disposes the popup.
            if (!(sender is EntityBrowserModalPopup selector))
                return;

            // Set so the removals and additions below do not each trigger UpdateSelection. One
            // explicit UpdateSelection call at the end rebuilds the view instead.
            m_isUpdating = true;

            // Cleanup the selection
            bool updateRequired = SelectedEntities.Remove(EntityItems.Where(e => e.Entity?.Deleted ?? false).Select(e => e.Guid));

            // Were changes done in the view
            if (selector.IsSelectionConfirmed)
            {
                // Adds only entities picked in the popup. The existing selection is kept, so the
                // popup extends the selection rather than replacing it.
                SelectedEntities.AddRange(selector.SelectedEntities);
                updateRequired = true;
            }

            // Detaches both handlers before disposing, so a disposed popup keeps no reference to
            // this control.
            selector.BeforeQueryLaunched -= OnBeforeQueryLaunched;
            selector.Closed -= OnBrowserPopupClosed;
            selector.Dispose();

            // Triggers changed event
            if (updateRequired && SelectedEntititesChanged != null)
            {
                // Raised when entities were dropped as deleted or the popup was confirmed. A
                // cancelled popup with no deleted entities raises nothing.
                SelectedEntititesChanged(this, EventArgs.Empty);
            }

            // UpdateSelection clears m_isUpdating itself in its finally block. The next line also
            // covers the case where UpdateSelection returns early because the proxy is null.
            UpdateSelection();
            m_isUpdating = false;
        }

        /// <summary>
        /// Check if we can add items to the collection of selected entities
        /// </summary>
        private void OnCommandAddCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Example: with MaximumSelectionCount at 3 and three entities selected, the command is
            // disabled. With the default int.MaxValue it is always enabled.
            e.CanExecute = SelectedEntities.Count < MaximumSelectionCount;
        }

        /// <summary>
        /// Executes add item to the collection of selected items
        /// </summary>
        private void OnCommandAddExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // Does nothing before Initialize. Both branches configure a browser the same way but
            // differ in how the result comes back.
            if (m_workspace != null)
            {
                if (CanConfigure)
                {
                    // Non-modal path: the result arrives later through OnBrowserPopupClosed, and
                    // IsDialogOpen is not set.
                    var dlg = new EntityBrowserModalPopup();

                    if (ViewType != null)
                    {
                        dlg.OverrideProvider(EntityType.Unknown, ViewType);
                    }
                    dlg.Initialize(m_workspace);
                    dlg.AllowSynchronizedEntities = AllowSynchronizedEntities;
                    dlg.CanConfigure = CanConfigure;
                    // The browser may pick only the remaining capacity. Example: maximum 5 with 3
                    // selected lets the dialog pick 2.
                    dlg.MaximumSelectionCount = MaximumSelectionCount - SelectedEntities.Count;
                    // With maximum 5: 3 selected gives 3 < 4, so Extended; 4 selected gives 4 < 4
                    // false, so Single, because only one slot is left.
                    dlg.SelectionMode = SelectedEntities.Count < MaximumSelectionCount - 1 ? SelectionMode.Extended : SelectionMode.Single;
                    if (ShouldExcludeSelectedEntities)
                        dlg.ExcludedEntities.AddRange(SelectedEntities);
                    if (ExcludedEntitites.Count > 0)
                        dlg.ExcludedEntities.AddRange(ExcludedEntitites);
                    dlg.EntityTypes.AddRange(EntityTypes);
                    foreach (var type in SelectableEntityTypes)
                    {
                        dlg.SelectableEntityTypes.Add(type);
                    }

                    dlg.BeforeQueryLaunched += OnBeforeQueryLaunched;
                    dlg.Closed += OnBrowserPopupClosed;
                    dlg.Show();

                    // The list filter is cleared as soon as the popup opens, without waiting for
                    // the user's choice.
                    m_listFilterTextBox?.ClearFilter();
                }
                else
                {
                    // Modal path: ShowDialog blocks until the dialog closes, and the using block
                    // disposes the dialog afterwards.
                    using (var dlg = new EntityBrowserDlg())
                    {
                        if (ViewType != null)
                        {
                            dlg.OverrideProvider(EntityType.Unknown, ViewType);
                        }
                        dlg.Initialize(m_workspace);
                        dlg.AllowSynchronizedEntities = AllowSynchronizedEntities;
                        dlg.MaximumSelectionCount = MaximumSelectionCount - SelectedEntities.Count;
                        dlg.SelectionMode = SelectedEntities.Count < MaximumSelectionCount - 1 ? SelectionMode.Extended : SelectionMode.Single;
                        if (ShouldExcludeSelectedEntities)
                            dlg.ExcludedEntities.AddRange(SelectedEntities);
                        if (ExcludedEntitites.Count > 0)
                            dlg.ExcludedEntities.AddRange(ExcludedEntitites);
                        dlg.EntityTypes.AddRange(EntityTypes);
                        dlg.SelectableEntityTypes.AddRange(SelectableEntityTypes);
                        // Reading Provider calls InitializeBrowser on the combo box as a side
                        // effect. Application types are copied only when that provider is the
                        // logged-on users view.
                        if (Provider is EntityBrowserLoggedOnUsersView browserLoggedOnUsersView)
                        {
                            dlg.ApplicationTypes.AddRange(browserLoggedOnUsersView.ApplicationTypes);
                        }

                        dlg.BeforeQueryLaunched += OnBeforeQueryLaunched;
                        // Raises IsDialogOpenChanged through the property callback. The matching
                        // false below raises it again after the dialog closes.
                        IsDialogOpen = true;
                        if (dlg.ShowDialog() == true)
                        {
                            m_listFilterTextBox?.ClearFilter();
                            // m_isUpdating is not set here, so this addition reaches
                            // OnSelectedEntitiesCollectionChanged and rebuilds the view through
                            // UpdateSelection.
                            SelectedEntities.AddRange(dlg.SelectedEntities);
                            SelectedEntititesChanged?.Invoke(this, EventArgs.Empty);
                        }
                        IsDialogOpen = false;
                        dlg.BeforeQueryLaunched -= OnBeforeQueryLaunched;
                    }
                }
            }
        }

        /// <summary>
        /// Check if we can remove items from the collection of selected items
        /// </summary>
        private void OnCommandRemoveCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Starts disabled and is enabled only if every check below passes.
            e.CanExecute = false;
            if (m_workspace?.Proxy == null)
                return;

            var selectedItems = EnumerableExtras.Cast<EntityItem>(m_entityListBox.SelectedItems).ToList();
            if (selectedItems.Count > 0)
            {
                // When empty selections are not allowed, at least one entity must remain. Example:
                // 3 selected entities with all 3 highlighted gives 3 > 3, which is false, so the
                // command is disabled.
                if (IsEmptyGuidAllowed || SelectedEntities.Count > selectedItems.Count)
                {
                    // Enabled if at least one highlighted item may be removed. RemoveItems later
                    // skips the ones that may not.
                    if (selectedItems.Any(CanRemoveItem))
                    {
                        e.CanExecute = true;
                    }
                }
            }
        }

        /// <summary>
        /// Executes item remove from the collection of selected items
        /// </summary>
        private void OnCommandRemoveExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // Copies the highlighted items into a list first, because removing them changes the
            // list box selection while it is being read.
            var selectedItems = EnumerableExtras.Cast<EntityItem>(m_entityListBox.SelectedItems).ToList();
            RemoveItems(selectedItems);
        }

        /// <summary>
        /// On dropdown closed
        /// </summary>
        private void OnComboEntityBrowserDropDownClosed(object sender, EventArgs e)
        {
            if (ComboEntityBrowserDropDownClosed != null)
            {
                // Passes on the original sender, not this control.
                ComboEntityBrowserDropDownClosed(sender, e);
            }
        }

        /// <summary>
        /// On dropdown opened
        /// </summary>
        private void OnComboEntityBrowserDropDownOpened(object sender, EventArgs e)
        {
            if (ComboEntityBrowserDropDownOpened != null)
            {
                ComboEntityBrowserDropDownOpened(sender, e);
            }
        }

        /// <summary>
        /// React to the combo box selection change
        /// </summary>
        private void OnEntityComboBoxSelectionChanged(object sender, EventArgs e)
        {
            // Simple mode: the combo box holds at most one entity, so its choice replaces the
            // whole selection.
            if (m_workspace?.Proxy == null)
                return;

            // Skipped while m_isUpdating is set, so the SelectedEntity assignments made in
            // UpdateSelection do not clear the collections again.
            if (!m_isUpdating)
            {
                m_isUpdating = true;
                SelectedEntities.Clear();
                // Because m_isUpdating is true, clearing SelectedEntities does not call
                // UpdateSelection. EntityItems is rebuilt by hand instead.
                EntityItems.Clear();

                // An empty Guid from the combo box leaves both collections empty, which stands for
                // no selection.
                if (m_entityComboBox.SelectedEntity != Guid.Empty)
                {
                    SelectedEntities.Add(m_entityComboBox.SelectedEntity);
                    EntityItems.Add(new EntityItem(m_workspace.Proxy, m_entityComboBox.SelectedEntity));
                }

                // Raised only for selections the user made. Refreshes and changes made from code
                // stay silent.
                if (!m_isRefreshing && SelectedEntititesChanged != null && m_entityComboBox.IsUserSelectionChanged)
                {
                    SelectedEntititesChanged(this, EventArgs.Empty);
                }
                m_isUpdating = false;
            }
        }

        /// <summary>
        /// React to the listbox selection change
        /// </summary>
        private void OnEntityListBoxSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Forces WPF to re-evaluate command CanExecute, so the Remove command's enabled state
            // follows the list box selection.
            CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>
        /// Triggers the DialogOpen tracking code
        /// </summary>
        private void OnIsDialogOpenChanged()
        {
            if (IsDialogOpenChanged != null)
            {
                IsDialogOpenChanged(this, IsDialogOpen);
            }
        }

        /// <summary>
        /// React to proxy events to see if updates must be performed
        /// </summary>
        private void OnProxyEntityInvalidated(object sender, EntityInvalidatedEventArgs e)
        {
            // Filters on the thread that raised the event, keeping only updates whose entity type
            // is in EntityTypes, and copies the Guids into a list before switching threads.
            var updatedEntities = e.Updates.Where(update => EntityTypes.Contains(update.EntityType)).Select(d => d.EntityGuid).ToList();

            // Each affected item is swapped for a fresh EntityItem built from the proxy. Because
            // it is removed and then re-added, it moves to the end of EntityItems.
            Action action = () =>
            {
                foreach (var entity in updatedEntities)
                {
                    var item = EntityItems.FirstOrDefault(i => i.Guid == entity);
                    if (item != null)
                    {
                        EntityItems.Remove(item);
                        EntityItems.Add(new EntityItem(m_workspace.Proxy, entity));
                    }
                }
            };

            // BeginInvoke queues the work on the UI thread without blocking the proxy's thread,
            // because the collections are bound to the UI.
            Dispatcher.BeginInvoke(action);
        }

        /// <summary>
        /// React to proxy events to see if updates must be performed
        /// </summary>
        private void OnProxyEntityRemoved(object sender, EntityRemovedEventArgs e)
        {
            // Unlike invalidation, removals are not filtered by EntityTypes. Any removed Guid is
            // dropped from both collections.
            var removedEntities = e.Updates.Select(d => d.EntityGuid).ToList();

            Action action = () =>
            {
                foreach (var entity in removedEntities)
                {
                    var item = EntityItems.FirstOrDefault(i => i.Guid == entity);
                    if (item != null)
                        EntityItems.Remove(item);
                    // Removing from SelectedEntities here, while m_isUpdating is false, also
                    // triggers UpdateSelection, which rebuilds EntityItems.
                    if (SelectedEntities.Contains(entity))
                        SelectedEntities.Remove(entity);
                }
            };

            Dispatcher.BeginInvoke(action);
        }

        /// <summary>
        /// React to the change
        /// </summary>
        private void OnSelectedEntitiesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Outside edits rebuild the view. Edits made during this class's own updates are
            // skipped.
            if (!m_isUpdating)
            {
                UpdateSelection();
            }
        }

        #endregion Event handlers

        #region Public methods

        /// <summary>
        /// Initialize the control
        /// </summary>
        /// <param name="workspace">Workspace</param>
        public void Initialize(IWorkspace workspace)
        {
            // Stores the workspace and attaches to proxy entity events. The combo box and list box
            // are initialised later, by InitializeBrowser.
            m_workspace = workspace;
            SubscribeProxy();
        }

        /// <summary>
        /// Refresh the control
        /// </summary>
        public void Refresh()
        {
            if (m_workspace?.Proxy != null)
            {
                // Suppresses SelectedEntititesChanged for any combo box selection change that the
                // refresh below causes.
                m_isRefreshing = true;

                InitializeBrowser();

                // The combo box shows at most one entity, so it is refreshed only when zero or one
                // entity is selected.
                if (SelectedEntities.Count <= 1)
                {
                    m_entityComboBox.Refresh();
                }
                m_isRefreshing = false;
            }
        }

        /// <summary>
        /// Update the selection in the UI
        /// </summary>
        public void UpdateSelection()
        {
            if (m_workspace?.Proxy == null)
                return;

            // try/finally makes sure m_isUpdating is cleared even if loading an entity throws.
            try
            {
                m_isUpdating = true;
                CanChangeSingleSelection = true;
                EntityItems.Clear();
                // Entities that fail to load are left out of EntityItems but stay in
                // SelectedEntities. The counts below therefore use SelectedEntities, and
                // UpdateMode uses EntityItems.
                EntityItems.AddRange(GetSelectedEntities());

                if (SelectedEntities.Count == 1)
                {
                    // This assignment can raise the combo box SelectionChanged. m_isUpdating makes
                    // OnEntityComboBoxSelectionChanged ignore it.
                    m_entityComboBox.SelectedEntity = SelectedEntities[0];
                    if (!AllowSynchronizedEntities)
                    {
                        // Loads the entity to check whether it is synchronised. A null result
                        // leaves CanChangeSingleSelection true.
                        var synchronisableEntity = m_workspace.Proxy.EntityManager.GetEntity<IBOEntity>(m_entityComboBox.SelectedEntity);
                        if (synchronisableEntity != null && synchronisableEntity.Synchronised)
                        {
                            CanChangeSingleSelection = false;
                        }
                    }
                }
                else if (SelectedEntities.Count == 0)
                {
                    m_entityComboBox.SelectedEntity = Guid.Empty;
                }
                // With more than one selected entity the combo box is left as it is, and only the
                // mode is updated.
                UpdateMode();
            }
            finally
            {
                m_isUpdating = false;
            }
        }


        #endregion Public methods

        #region Private methods

        /// <summary>
        /// Shared by the Remove command's CanExecute and RemoveItems, so the rule for enabling the
        /// command and the rule for removal stay the same.
        /// </summary>
        private bool CanRemoveItem(EntityItem item)
        {
            // A null item is never removable.
            if (item == null)
                return false;

            if (!AllowSynchronizedEntities)
            {
                var synchronisableEntity = item.Entity;
                // A synchronised entity is blocked only when AllowSynchronizedEntities is false.
                // An item whose entity failed to load counts as removable.
                if (synchronisableEntity != null && synchronisableEntity.Synchronised)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Initialize the entity browser
        /// </summary>
        private void InitializeBrowser()
        {
            // The combo box Workspace is used as an initialised-once flag, so the SelectionChanged
            // handler is attached only once even though this method runs on every Refresh or
            // Provider read.
            if (m_entityComboBox.Workspace == null)
            {
                m_entityComboBox.Initialize(m_workspace);
                m_entityListBox.Initialize(m_workspace);
                m_entityComboBox.SelectionChanged += OnEntityComboBoxSelectionChanged;
            }

            if (ViewType != null && m_entityComboBox.ViewType != ViewType)
            {
                m_entityComboBox.ViewType = ViewType;
            }

            // Type lists are copied only when non-empty. An empty EntityTypes leaves whatever the
            // combo box already had.
            if (EntityTypes.Count > 0)
            {
                m_entityComboBox.EntityTypes.Clear();
                m_entityComboBox.EntityTypes.AddRange(EntityTypes);
            }

            if (SelectableEntityTypes.Count > 0)
            {
                m_entityComboBox.SelectableEntityTypes.Clear();
                m_entityComboBox.SelectableEntityTypes.AddRange(SelectableEntityTypes);
            }

            if (ViewType == null)
            {
                // Without an explicit ViewType the combo box picks its own mode.
                m_entityComboBox.AutoDetermineMode();
            }
            m_entityComboBox.AllowSynchronizedEntities = AllowSynchronizedEntities;
            m_entityComboBox.IsEmptyGuidAllowed = IsEmptyGuidAllowed;
            // The combo box gets a snapshot copy, so later changes to ExcludedEntitites reach it
            // only on the next call.
            m_entityComboBox.ExcludedEntities = new List<Guid>(ExcludedEntitites);
            // Removing the handler before adding it keeps exactly one subscription, however often
            // this method runs.
            m_entityComboBox.BeforeQueryLaunched -= OnBeforeQueryLaunched;
            m_entityComboBox.BeforeQueryLaunched += OnBeforeQueryLaunched;

            UpdateMode();
        }
        /// <summary>
        /// Subscribe to the Proxy events
        /// </summary>
        private void SubscribeProxy()
        {
            if (m_workspace != null)
            {
                // Handlers fire on the proxy's thread and marshal their work to the UI thread
                // themselves.
                m_workspace.Proxy.EntityManager.EntityInvalidated += OnProxyEntityInvalidated;
                m_workspace.Proxy.EntityManager.EntityRemoved += OnProxyEntityRemoved;
            }
        }
        /// <summary>
        /// Unsubscribe from the Proxy events
        /// </summary>
        private void UnsubscribeProxy()
        {
            // Detaches the handlers added in SubscribeProxy using the same workspace reference.
            // Initialize does not unsubscribe a previous workspace.
            if (m_workspace != null)
            {
                m_workspace.Proxy.EntityManager.EntityInvalidated -= OnProxyEntityInvalidated;
                m_workspace.Proxy.EntityManager.EntityRemoved -= OnProxyEntityRemoved;
            }
        }

        /// <summary>
        /// Determines if the combo browser should be in simple or advanced mode
        /// </summary>
        private void UpdateMode()
        {
            if (ShowAdvancedModeOnly)
                return;

            // Example: two loaded items force advanced mode. One item or none switches back to
            // simple mode unless AlwaysAllowAdvancedMode is set, in which case the toggle is left
            // as the user set it.
            if (EntityItems.Count > 1)
            {
                m_btnSimpleAvanced.IsChecked = true;
            }
            else if (!AlwaysAllowAdvancedMode)
            {
                m_btnSimpleAvanced.IsChecked = false;
            }
        }

        /// <summary>
        /// Clean up the selection and raise changed event if applicable
        /// </summary>
        private void RemoveItems(List<EntityItem> selectedItems)
        {
            // Items that may not be removed are skipped silently. This removal, with m_isUpdating
            // false, also rebuilds the view through UpdateSelection.
            SelectedEntities.Remove(selectedItems.Where(CanRemoveItem).Select(i => i.Guid));

            // Raised even if no item was actually removable.
            if (SelectedEntititesChanged != null)
            {
                SelectedEntititesChanged(this, EventArgs.Empty);
            }
            UpdateMode();
        }

        /// <summary>
        /// Lazy iterator. Each Guid is loaded through the proxy only when AddRange in
        /// UpdateSelection enumerates it.
        /// </summary>
        private IEnumerable<EntityItem> GetSelectedEntities()
        {
            foreach (var guid in SelectedEntities)
            {
                var item = new EntityItem(m_workspace.Proxy, guid);
                if (item.Entity == null) // Skip entities that could not be loaded, such as deleted or maintained.
                    continue;

                yield return item;
            }
        }

        #endregion Private methods
    }
}
