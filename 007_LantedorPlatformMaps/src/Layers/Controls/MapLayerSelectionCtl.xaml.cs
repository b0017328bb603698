/*
 * Builds and keeps up to date the WPF tree of map layers for one map, and turns user actions on
 * that tree (check, uncheck, reorder, advanced settings, zoom) into calls on the layer manager,
 * the map canvas, the engine's tree view or a WMS provider. Initialize must run first: it stores
 * the workspace, proxy and map instance, subscribes to entity invalidation and creates the
 * advanced-settings popup that later handlers use. BuildTreeView rebuilds a general node from
 * LayerManager layers on the dispatcher, then starts an asynchronous, cancellable build of a
 * custom node from the map's specific configurations, through either IMapTreeView or a WMS
 * provider. GetCustomLayers walks that custom node back into ISpecificMapConfiguration objects,
 * and user edits are reported through OnMapLayerSelectionChanged.
 */
using Lantedor.Epsilon;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Mapping;
using Lantedor.Mapping.Controls;
using Lantedor.Mapping.Engine.GreatMaps.Providers;
using Lantedor.Mapping.Engine.GreatMaps.Providers.Wms;
using Lantedor.Mapping.Interface;
using Lantedor.Mapping.Interface.Layers;
using Lantedor.Mapping.Layers;
using Lantedor.Platform.Interfaces;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Platform.Maps.Controls;
using Lantedor.Platform.Maps.Helpers;
using Lantedor.Platform.Maps.Interfaces;
using Lantedor.Platform.Maps.Layers.Visual;
using Lantedor.Platform.Windows.Controls;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.XmlBusinessObjects;
using Lantedor.Synergis.Common.XmlBusinessObjects.Map;
using Lantedor.Synergis.Routables.Events;
using Lantedor.Threading.Tasks;
using Lantedor.Windows.Controls;
using GMap.NET.MapProviders;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using IMapObject = Lantedor.Platform.Interfaces.Maps.IMapObject;

namespace Lantedor.Platform.Maps.Layers.Controls
{
    /// <summary>
    /// User control containing the list of map layers available for a specified map.
    /// </summary>
    public partial class MapLayerSelectionCtl : UserControl
    {
        /// <summary>
        /// Identifies the <see cref="IsAnyLayers" /> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsAnyLayersProperty = DependencyProperty.Register(nameof(IsAnyLayers), typeof(bool), typeof(MapLayerSelectionCtl), new PropertyMetadata(false));

        /// <summary>
        /// Identifies if the layer selection is in edit state.
        /// </summary>
        public static readonly DependencyProperty IsInEditModeProperty = DependencyProperty.Register(nameof(IsInEditMode), typeof(bool), typeof(MapLayerSelectionCtl), new UIPropertyMetadata(false));

        /// <summary>
        /// Identifies the <see cref="LayerManager" /> dependency property.
        /// </summary>
        public static readonly DependencyProperty LayerManagerProperty = DependencyProperty.Register(nameof(LayerManager), typeof(LayerManager), typeof(MapLayerSelectionCtl), new UIPropertyMetadata(null));

        /// <summary>
        /// Identifies the <see cref="LayerSelection" /> dependency property.
        /// </summary>
        public static readonly DependencyProperty LayerSelectionProperty = DependencyProperty.Register(nameof(LayerSelection), typeof(ILayerSelection), typeof(MapLayerSelectionCtl), new UIPropertyMetadata(null));

        /// <summary>
        /// Identifies <see cref="MapId"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MapIdProperty = DependencyProperty.Register(nameof(MapId), typeof(Guid), typeof(MapLayerSelectionCtl), new PropertyMetadata(Guid.Empty));

        /// <summary>
        /// Identifies the <see cref="MapEngine" /> dependency property.
        /// </summary>
        public static readonly DependencyProperty MapEngineProperty = DependencyProperty.Register(nameof(MapEngine), typeof(IMapEngine), typeof(MapLayerSelectionCtl), new UIPropertyMetadata(null));

        /// <summary>
        /// Identifies the <see cref="HideEmptyLayers" /> dependency property.
        /// </summary>
        public static readonly DependencyProperty HideEmptyLayersProperty = DependencyProperty.Register(nameof(HideEmptyLayers), typeof(bool), typeof(MapLayerSelectionCtl), new PropertyMetadata(false, OnHideEmptyLayersChangedCallback));

        /// <summary>
        /// Routed command to move the layer up
        /// </summary>
        public static RoutedCommand MoveUpLayer = new RoutedCommand("MoveUpLayer", typeof(MapLayerSelectionCtl));

        /// <summary>
        /// Routed command to move the layer down
        /// </summary>
        public static RoutedCommand MoveDownLayer = new RoutedCommand("MoveDownLayer", typeof(MapLayerSelectionCtl));

        /// <summary>
        /// Identifies the isPinned dependency property.
        /// </summary>
        public static readonly DependencyProperty IsLayerPanelPinnedProperty = DependencyProperty.Register(nameof(IsLayerPanelPinned), typeof(bool), typeof(MapLayerSelectionCtl), new PropertyMetadata(false));

        /// <summary>
        /// Identifies <see cref="ItemBeingEdited"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ItemBeingEditedProperty = DependencyProperty.Register(nameof(ItemBeingEdited), typeof(MapTreeItem), typeof(MapLayerSelectionCtl), new PropertyMetadata());

        /// <summary>
        /// Identifies <see cref="IsConfigTool"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsConfigToolProperty = DependencyProperty.Register(nameof(IsConfigTool), typeof(bool), typeof(MapLayerSelectionCtl), new PropertyMetadata(false));

        /// <summary>
        /// Identifies <see cref="DisplayBackground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DisplayBackgroundProperty = DependencyProperty.Register(nameof(DisplayBackground), typeof(bool), typeof(MapLayerSelectionCtl), new PropertyMetadata(false));

        /// <summary>
        /// Event to notify that the user has changed the map layer
        /// </summary>
        public event EventHandler OnMapLayerSelectionChanged;

        /// <summary>
        /// Backing list for the top-level nodes: the general node, the custom node and at most one
        /// loading placeholder. It is exposed read-only through MapItems and changed only by this
        /// class.
        /// </summary>
        private readonly ObservableCollection<IMapTreeItem> m_mapItems = new ObservableCollection<IMapTreeItem>();
        /// <summary>
        /// Static, so it is shared by every instance: a move command in one control is dropped
        /// while a move in any other control is still running.
        /// </summary>
        private static readonly AsyncLock m_lock = new AsyncLock();
        /// <summary>
        /// Also static, so custom-node builds are serialized across all instances. A second
        /// BuildCustomNodeAsync waits for the first to release it and then re-checks its own
        /// cancellation token.
        /// </summary>
        private static readonly AsyncLock m_fillSpecificLayersLock = new AsyncLock();

        /// <summary>
        /// Filled by BuildGeneralLayers only when HideEmptyLayers is on. It holds layers that are
        /// empty and childless; some of them are added back when a map object refers to their id.
        /// </summary>
        private readonly IList<MapVisualsLayer> m_emptyLayers = new List<MapVisualsLayer>();

        /// <summary>
        /// Set by Initialize. SetMapId and RetrieveSpecificMapsAsync dereference it directly, so
        /// they need Initialize to have run first.
        /// </summary>
        private IDatastoreProxy m_proxy;
        private IWorkspace m_workspace;
        private IMapInstance m_mapInstance;
        /// <summary>
        /// Top-level group for LayerManager layers. It is rebuilt on each EndBuildTreeView pass and
        /// disposed before being replaced.
        /// </summary>
        private MapTreeItem m_generalNode;
        /// <summary>
        /// Group for engine or WMS content. It survives BuildTreeView, which only clears
        /// m_mapItems, and BuildCustomNodeAsync adds it back. Only DisposeCustomNode or a new build
        /// disposes it.
        /// </summary>
        private MapTreeItem m_customNode;

        /// <summary>
        /// Initializes a new instance of the <see cref="MapLayerSelectionCtl"/> class.
        /// </summary>
        public MapLayerSelectionCtl()
        {
            // The wrapper is created before InitializeComponent, so MapItems is already non-null
            // when the XAML is loaded.
            MapItems = new ReadOnlyObservableCollection<IMapTreeItem>(m_mapItems);
            InitializeComponent();
        }

        /// <summary>
        /// Gets a value indicating whether there is at least one layer checked.
        /// </summary>
        public bool IsAnyLayers
        {
            get => (bool)GetValue(IsAnyLayersProperty);
            set => SetValue(IsAnyLayersProperty, value);
        }

        /// <summary>
        /// Gets a value indicating if it's in configuration tool.
        /// </summary>
        public bool IsConfigTool
        {
            get => (bool)GetValue(IsConfigToolProperty);
            set => SetValue(IsConfigToolProperty, value);
        }

        /// <summary>
        /// Gets a value indicating if the layer selection is in edit state.
        /// </summary>
        public bool IsInEditMode
        {
            get => (bool)GetValue(IsInEditModeProperty);
            set => SetValue(IsInEditModeProperty, value);
        }

        /// <summary>
        /// Gets a value indicating whether the layer panel is pinned or not.
        /// </summary>
        public bool IsLayerPanelPinned
        {
            get => (bool)GetValue(IsLayerPanelPinnedProperty);
            set => SetValue(IsLayerPanelPinnedProperty, value);
        }

        /// <summary>
        /// Gets or sets the item that is being edited.
        /// </summary>
        public MapTreeItem ItemBeingEdited
        {
            get => (MapTreeItem)GetValue(ItemBeingEditedProperty);
            set => SetValue(ItemBeingEditedProperty, value);
        }

        /// <summary>
        /// Gets or sets the layer manager that contains all the layers in the map.
        /// </summary>
        /// <value>The LayerManager value.</value>
        public LayerManager LayerManager
        {
            get => (LayerManager)GetValue(LayerManagerProperty);
            set => SetValue(LayerManagerProperty, value);
        }

        /// <summary>
        /// Gets or sets the layer selection.
        /// </summary>
        /// <value>The LayerSelection value.</value>
        public ILayerSelection LayerSelection
        {
            get => (ILayerSelection)GetValue(LayerSelectionProperty);
            set => SetValue(LayerSelectionProperty, value);
        }

        /// <summary>
        /// Gets or sets the map engine
        /// </summary>
        public IMapEngine MapEngine
        {
            get => (IMapEngine)GetValue(MapEngineProperty);
            set => SetValue(MapEngineProperty, value);
        }

        /// <summary>
        /// Gets the id of the current map.
        /// </summary>
        public Guid MapId
        {
            get => (Guid)GetValue(MapIdProperty);
            set => SetValue(MapIdProperty, value);
        }

        /// <summary>
        /// Gets all the layers available to be displayed.
        /// </summary>
        public ReadOnlyObservableCollection<IMapTreeItem> MapItems { get; }

        /// <summary>
        /// Gets or sets a value indicating if empty layers should be hidden.
        /// </summary>
        public bool HideEmptyLayers
        {
            get => (bool)GetValue(HideEmptyLayersProperty);
            set => SetValue(HideEmptyLayersProperty, value);
        }

        /// <summary>
        /// Gets or sets a value indicating if the layer list should display a background or not.
        /// </summary>
        /// <value>
        ///   If the user control should display its background.
        /// </value>
        public bool DisplayBackground
        {
            get => (bool)GetValue(DisplayBackgroundProperty);
            set => SetValue(DisplayBackgroundProperty, value);
        }

        /// <summary>
        /// Gets or sets a value indicating if the custom layer has been changed in layers configuration
        /// </summary>
        public bool IsCustomLayerDirty
        {
            // Set to true by check, move, popup and visibility changes; code in this class only
            // ever sets it to true, never back to false.
            get;
            set;
        }

        /// <summary>
        /// Lets a new custom-node build cancel the previous one. CreateCustomNodeToken replaces it,
        /// and DisposeCustomNodeToken cancels and disposes it.
        /// </summary>
        private CancellationTokenSource m_customNodeTokenSource;

        /// <summary>
        /// Rebuilds the tree whenever HideEmptyLayers changes. While RefreshLayersAsync has
        /// m_isRefreshing set, BuildTreeView returns at once and RefreshLayersAsync does the build
        /// afterwards instead.
        /// </summary>
        private static void OnHideEmptyLayersChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MapLayerSelectionCtl mapLayerSelection)
            {
                mapLayerSelection.BuildTreeView();
            }
        }

        /// <summary>
        /// Recorded by RefreshLayersAsync before the custom node is disposed, so the rebuilt node
        /// and its operational/base sub-groups open the same way.
        /// </summary>
        private bool m_customNodeWasExpanded;
        /// <summary>
        /// Created in Initialize. OnMouseLeftButtonDown and CloseBubblePopup use it without a null
        /// check, so both require Initialize to have run.
        /// </summary>
        private BubblePopup m_bubblePopup;

        /// <summary>
        /// Cloned specific-map configurations shared by both custom-node builders; null makes
        /// BuildCustomNodeAsync reload them from the proxy. SetItemPriority writes reordered
        /// z-indices into it, while GetLayerToImport reads the tree instead of this list.
        /// </summary>
        private List<ISpecificMapConfiguration> m_mapConfigurationCached;

        // Delayed refresh of the tree view. Hack until we get some notification from the business engine that maps are available
        private DispatcherTimer m_refreshLayersDelayedTimer = null;

        /// <summary>
        /// Counts timer-driven retries of BuildTreeView and is reset by every non-delayed build and
        /// by RefreshLayersAsync. With a limit of 5 and a one-second timer, a waiting build gives
        /// up after about five seconds and builds anyway.
        /// </summary>
        private int m_refreshRetriesCount = 0;
        private const int MaxRefreshRetriesCount = 5;

        /// <summary>
        /// Layers chosen for the general node by BuildGeneralLayers. EndBuildTreeView sorts them by
        /// z-index and RefreshIsAnyLayers counts them.
        /// </summary>
        private IList<MapVisualsLayer> m_visualLayers;
        /// <summary>
        /// Title passed to the last BuildTreeView, kept so the dispatched EndBuildTreeView action
        /// can select that layer later.
        /// </summary>
        private string m_layerToSelect;
        private bool m_generalNodeWasExpanded;
        /// <summary>
        /// True while RefreshLayersAsync runs. It turns BuildTreeView into a no-op, so a property
        /// callback fired during the refresh does not build from half-initialized layers.
        /// </summary>
        private bool m_isRefreshing;
        /// <summary>
        /// Merges WMS provider recreations into one: set when a recreation is queued on the
        /// dispatcher, cleared when that recreation runs.
        /// </summary>
        private bool m_deferredWmsRefresh;

        /// <summary>
        /// Opens the advanced-settings popup next to the clicked button, for that button's
        /// MapTreeItem. The editor is filled from the item, with IsAutoRefresh on whenever the
        /// refresh rate is non-zero. IsDirty is reset so that closing without edits raises nothing.
        /// Before Initialize there is no popup, so nothing happens.
        /// </summary>
        private void OnButtonAdvancedModeClicked(object sender, RoutedEventArgs e)
        {
            if (!(sender is Button btn) || m_bubblePopup == null) return;

            var mapLayerItem = btn.DataContext as MapTreeItem;
            if (mapLayerItem == null) return;

            // Closes any popup still open for another item before the popup is reused for this
            // one.
            CloseBubblePopup();
            ItemBeingEdited = mapLayerItem;
            m_bubblePopup.PlacementTarget = btn;
            m_bubblePopup.IsTopmost = true;
            if (m_bubblePopup.BubbleContent is LayerAdvancedSelection layerAdvancedSelection)
            {
                layerAdvancedSelection.MapTreeItem = mapLayerItem;
                layerAdvancedSelection.LayerOpacity = mapLayerItem.Opacity;
                layerAdvancedSelection.RefreshRate = mapLayerItem.RefreshRate;
                layerAdvancedSelection.IsAutoRefresh = mapLayerItem.RefreshRate != TimeSpan.Zero;
                layerAdvancedSelection.MapEngine = MapEngine;
                layerAdvancedSelection.IsDirty = false;
            }

            m_bubblePopup.IsOpen = true;
        }

        /// <summary>
        /// Checks every top-level MapTreeItem and, through CheckAll, all of its descendants, then
        /// raises the change event once. Top-level entries of other types are skipped.
        /// </summary>
        private void OnButtonCheckAllClick(object sender, RoutedEventArgs e)
        {
            foreach (var item in m_mapItems)
            {
                if (item is MapTreeItem mapTreeItem)
                {
                    CheckAll(mapTreeItem);
                }
            }
            MapLayerIsDirty();
            IsCustomLayerDirty = true;
        }

        /// <summary>
        /// Clears the check and partial-check flags on top-level nodes only; EnableLayer, with
        /// bypassChildren false, then walks their children to hide them. RefreshIsAnyLayers runs
        /// last so IsAnyLayers matches the cleared state.
        /// </summary>
        private void OnButtonUncheckAllClick(object sender, RoutedEventArgs e)
        {
            foreach (var item in m_mapItems)
            {
                if (item is MapTreeItem mapTreeItem)
                {
                    mapTreeItem.IsChecked = false;
                    mapTreeItem.IsPartialChecked = false;
                    EnableLayer(mapTreeItem, false, false);
                }
            }

            MapLayerIsDirty();
            IsCustomLayerDirty = true;
            RefreshIsAnyLayers();
        }

        private void OnServerNameClicked(object sender, MouseButtonEventArgs e)
        {
            CloseBubblePopup();
        }

        /// <summary>
        /// Applies the clicked check box's state to its item. An indeterminate box (IsChecked null)
        /// changes no layer but still raises the change event. Partial-check is cleared because a
        /// click leaves a definite state.
        /// </summary>
        private void OnMapTreeItemClicked(object sender, RoutedEventArgs e)
        {
            if (sender is CheckBox checkBox && checkBox.DataContext != null)
            {
                // DataContext can be a MapTreeItem when configuring the Synergis client layers
                if (checkBox.DataContext is MapTreeItem mapTreeItem)
                {
                    if (checkBox.IsChecked != null)
                    {
                        mapTreeItem.IsPartialChecked = false;
                        EnableLayer(mapTreeItem, (bool)checkBox.IsChecked);
                    }
                }

                MapLayerIsDirty();
            }

            CloseBubblePopup();
        }

        /// <summary>
        /// Only raises the change event; no layer is touched here.
        /// </summary>
        private void OnHideEmptyLayersClick(object sender, RoutedEventArgs e)
        {
            MapLayerIsDirty();
        }

        /// <summary>
        /// Single place that raises OnMapLayerSelectionChanged; every user edit in this control
        /// goes through it.
        /// </summary>
        private void MapLayerIsDirty()
        {
            OnMapLayerSelectionChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Raises a change only when the advanced editor marked itself dirty. ItemBeingEdited is
        /// cleared on every close.
        /// </summary>
        private void OnBubblePopupClosed(object sender, EventArgs e)
        {
            if (m_bubblePopup?.BubbleContent is LayerAdvancedSelection layerAdvancedSelection && layerAdvancedSelection.IsDirty)
            {
                MapLayerIsDirty();
                IsCustomLayerDirty = true;
            }
            ItemBeingEdited = null;
        }

        /// <summary>
        /// Rebuilds the layers when an update concerns the system configuration entity with that
        /// ExtraData value. The break means a batch with several matching updates still starts only
        /// one rebuild.
        /// </summary>
        private void OnProxyEntityInvalidated(object sender, Synergis.Common.Interfaces.DatastoreProxy.EventArgs.EntityInvalidatedEventArgs e)
        {
            // When we detect changes, we need to rebuild the tree
            foreach (var entityData in e.Updates)
            {
                if (entityData.EntityGuid == Synergis.Common.Guids.SystemConfiguration && entityData.ExtraData == 28)
                {
                    // Runs unawaited: LayerSelection's layers are re-initialized, then the tree is
                    // rebuilt.
                    TaskEx.FireAndForget(InitializeLayersAsync());
                    break;
                }
            }
        }

        /// <summary>
        /// Enables Move Up only for a selected non-group item whose parent has at least two
        /// children and is not titled WMS, in any case. Under the custom node only map items may
        /// move; elsewhere the item above must not be a group. In all other cases CanExecute keeps
        /// its default false, and the event is still marked handled.
        /// </summary>
        private void OnMoveUpLayerCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (m_treeView.SelectedItem is MapTreeItem selectedItem && selectedItem.Type != MapTreeItemType.LayerGroup && selectedItem.Parent is MapTreeItem parent && parent.Children.Count > 1)
            {
                if(parent.Title.EqualsIgnoreCase("WMS"))
                {
                    e.CanExecute = false;
                    return;
                }

                var index = parent.Children.IndexOf(selectedItem);
                if (index > 0)
                {
                    if (parent.Children.GetItemAt(index - 1) is MapTreeItem above)
                    {
                        e.CanExecute = IsUnderCustom(selectedItem) ? selectedItem.IsMap : above.Type != MapTreeItemType.LayerGroup; // Cannot move on top of the title (a group)
                    }
                }
            }

            e.Handled = true;
        }

        /// <summary>
        /// Moves the selected item one place up. If any instance already holds the static lock, the
        /// command is dropped rather than queued, and e.Handled stays unset. Items with an empty
        /// Configurer are general layers ordered through LayerManager. Other items move through
        /// IMapTreeView.MoveItem, and priorities are swapped only if that call succeeds.
        /// </summary>
        private async void OnMoveUpLayerExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (m_lock.IsLockTaken)
            {
                return;
            }

            using (await m_lock.LockAsync())
            {
                if (m_treeView.SelectedItem is MapTreeItem selectedItem && selectedItem.Parent is MapTreeItem parent)
                {
                    var index = parent.Children.IndexOf(selectedItem);
                    // Example: index 3 gives newIndex 2; index 0 stays 0.
                    var newIndex = index > 0 ? index - 1 : 0;

                    if (selectedItem.Configurer == Guid.Empty)
                    {
                        MoveLayer(parent, index, newIndex);
                        MoveVisualList(selectedItem, parent, newIndex);
                    }
                    else // the items to move are Business Object layers
                    {
                        if (MapEngine is IMapTreeView iMapTreeView)
                        {
                            var result = MoveMapTreeItem(iMapTreeView, selectedItem, parent.Items, VerticalDirection.Up);
                            if (result)
                            {
                                MoveVisualList(selectedItem, parent, newIndex);
                                IsCustomLayerDirty = true;
                            }
                        }
                    }

                    MapLayerIsDirty();

                    // The item is reselected, so repeated Move Up or Move Down presses keep acting
                    // on it.
                    selectedItem.IsSelected = true;
                }
            }

            e.Handled = true;
        }

        /// <summary>
        /// Mirror of OnMoveUpLayerCanExecute for the item below. It needs an index below the last
        /// position and applies the same WMS and custom-node rules; otherwise CanExecute stays
        /// false.
        /// </summary>
        private void OnMoveDownLayerCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (m_treeView.SelectedItem is MapTreeItem selectedItem && selectedItem.Type != MapTreeItemType.LayerGroup)
            {
                var parent = (MapTreeItem)selectedItem.Parent;
                if (parent != null && parent.Children.Count > 1)
                {
                    if (parent.Title.EqualsIgnoreCase("WMS"))
                    {
                        e.CanExecute = false;
                        return;
                    }

                    var index = parent.Children.IndexOf(selectedItem);
                    if (index >= 0 && index < parent.Children.Count - 1)
                    {
                        if (parent.Children.GetItemAt(index + 1) is MapTreeItem below)
                        {
                            e.CanExecute = IsUnderCustom(selectedItem) ? selectedItem.IsMap : below.Type != MapTreeItemType.LayerGroup; // Cannot move on top of the title (a group)
                        }
                    }
                }
            }

            e.Handled = true;
        }

        /// <summary>
        /// Moves the selected item one place down, with the same static lock, Configurer split and
        /// priority swap as OnMoveUpLayerExecuted.
        /// </summary>
        private async void OnMoveDownLayerExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (m_lock.IsLockTaken)
            {
                return;
            }

            using (await m_lock.LockAsync())
            {
                if (m_treeView.SelectedItem is MapTreeItem selectedItem)
                {
                    var parent = (MapTreeItem)selectedItem.Parent;
                    if (parent != null)
                    {
                        var index = parent.Children.IndexOf(selectedItem);
                        // Example: with 4 children, index 1 gives newIndex 2, and index 3 stays 3.
                        var newIndex = index < parent.Children.Count - 1 ? index + 1 : parent.Children.Count - 1;

                        if (selectedItem.Configurer == Guid.Empty)
                        {
                            MoveLayer(parent, index, newIndex);
                            MoveVisualList(selectedItem, parent, newIndex);
                        }
                        else // the items to move are Business Object layers
                        {
                            if (MapEngine is IMapTreeView iMapTreeView)
                            {
                                var result = MoveMapTreeItem(iMapTreeView, selectedItem, parent.Items, VerticalDirection.Down);
                                if (result)
                                {
                                    MoveVisualList(selectedItem, parent, newIndex);
                                    IsCustomLayerDirty = true;
                                }
                            }
                        }

                        selectedItem.IsSelected = true;

                        MapLayerIsDirty();
                    }
                }
            }

            e.Handled = true;
        }

        /// <summary>
        /// Returns false when there is no tree view, otherwise whatever IMapTreeView.MoveItem
        /// reports. Callers swap priorities only on true.
        /// </summary>
        private bool MoveMapTreeItem(IMapTreeView mapTreeView, IMapTreeItem item, IList<IMapTreeItem> items, VerticalDirection direction)
        {
            var result = false;
            if (mapTreeView != null)
            {
                result = mapTreeView.MoveItem(items, item, direction);
            }

            return result;
        }

        /// <summary>
        /// Selects the right-clicked item so context-menu commands such as zoom and move act on it.
        /// </summary>
        private void OnItemRightClick(object sender, MouseButtonEventArgs e)
        {
            if ((sender as FrameworkElement)?.DataContext is MapTreeItem mapItem)
            {
                mapItem.IsSelected = true;
            }
        }

        /// <summary>
        /// Zooms the map to an item. A map whose only child is the loading placeholder has not been
        /// populated yet, so it is populated and its children updated first, and the zoom then uses
        /// the real content.
        /// </summary>
        private async void OnZoomToContentClicked(object sender, RoutedEventArgs e)
        {
            var menuItem = sender as MenuItem;
            var dataContext = menuItem?.DataContext;
            if (dataContext is MapTreeItem mapItem)
            {
                var mapEngine = MapEngine;
                if (mapEngine is IMapTreeView mapTreeView)
                {
                    if (mapItem.Type == MapTreeItemType.Map && mapItem.Items.Count == 1 && mapItem.Items.First().IsEmpty)
                    {
                        await mapTreeView.PopulateItem(mapItem);
                        mapItem.UpdateChildren();
                    }

                    mapTreeView.ZoomToItem(mapItem);
                }
            }
        }

        /// <summary>
        /// Closes the context menu when it has no entries or none of its MenuItem entries is
        /// enabled, so an empty or fully disabled menu never stays open.
        /// </summary>
        private void OnContextMenuOpened(object sender, RoutedEventArgs e)
        {
            if (sender is ContextMenu contextMenu)
            {
                if (!contextMenu.HasItems)
                {
                    contextMenu.IsOpen = false;
                }
                else
                {
                    if (!contextMenu.Items.Cast<object>().Select(item => item as MenuItem).Any(menuItem => menuItem != null && menuItem.IsEnabled))
                        contextMenu.IsOpen = false;
                }
            }
        }


        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        public void Dispose()
        {
            // Order: stop entity notifications so no new rebuild starts, cancel any running
            // custom-node build, then dispose both nodes, detach the popup and stop the
            // delayed-refresh timer.
            UnsubscribeEntityManager();
            DisposeCustomNodeToken();
            DisposeGeneralNode();
            DisposeCustomNode();

            if (m_bubblePopup != null)
            {
                m_bubblePopup.Closed -= OnBubblePopupClosed;
                m_bubblePopup = null;
            }

            if (m_refreshLayersDelayedTimer != null)
            {
                m_refreshLayersDelayedTimer.Stop();
                m_refreshLayersDelayedTimer = null;
            }
        }

        /// <summary>
        /// Copies an item's new priority into the cached configuration as ZIndex, on the first
        /// cached layer whose Id matches. Without a cache it does nothing, so the reorder is then
        /// kept only in the tree.
        /// </summary>
        private void SetItemPriority(IMapTreeItem item)
        {
            if (m_mapConfigurationCached == null || (item == null))
            {
                return;
            }

            foreach (var cachedConfig in m_mapConfigurationCached)
            {
                if (cachedConfig?.Layers != null)
                {
                    foreach (var layer in cachedConfig.Layers)
                    {
                        if (layer?.Id != null && layer.Id == item.Id)
                        {
                            layer.ZIndex = item.Priority;
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true if the item is a descendant of the custom node in the map layer tree
        /// </summary>
        private bool IsUnderCustom(IMapTreeItem item)
        {
            // Walks up the Parent chain one level per call. With no custom node, every chain ends
            // at a null parent and the result is false. Example: for layer → map → custom node,
            // the second call, on the map, returns true.
            if (m_customNode != null && item.Parent != null && item.Parent == m_customNode)
            {
                return true;
            }

            return item.Parent != null && IsUnderCustom(item.Parent);
        }

        /// <summary>
        /// Checks the item and all its descendants depth first and turns each one's layer on. Each
        /// child must be a MapTreeItem because of the foreach cast. IsAnyLayers is refreshed after
        /// every node, so it is already up to date once the first leaf finishes.
        /// </summary>
        private void CheckAll(MapTreeItem item)
        {
            if (item == null)
            {
                return;
            }

            item.IsPartialChecked = false;
            item.IsChecked = true;

            // EnableLayer also recurses into children, so descendants are enabled both by this
            // call and by the loop below.
            EnableLayer(item, true);

            if (item.Items.Any())
            {
                foreach (MapTreeItem child in item.Items)
                {
                    CheckAll(child);
                }
            }
            RefreshIsAnyLayers();
        }

        /// <summary>
        /// Reorders a general layer on the map: the moved layer takes the current panel z-index of
        /// the layer at newIndex. Example: moving index 2 to 1, where the layer at index 1 has
        /// z-index 7, calls SetLayerIndex(moved, 7). Items whose ids are not Guids, or whose target
        /// layer has no panel, are left as they are. The tree order itself changes in
        /// MoveVisualList.
        /// </summary>
        private void MoveLayer(MapTreeItem parent, int originalIndex, int newIndex)
        {
            if (parent.Children.GetItemAt(originalIndex) is MapTreeItem movedItem)
            {
                var movedItemId = movedItem.Id;

                if (!movedItemId.Equals(Guid.Empty.ToString()))
                {
                    var otherItemIndex = newIndex;
                    if (parent.Children.GetItemAt(otherItemIndex) is MapTreeItem layerItem && Guid.TryParse(layerItem.Id, out var mapLayerId))
                    {
                        var mapLayer = LayerManager.GetLayer(mapLayerId);
                        if (mapLayer?.Panel != null)
                        {
                            otherItemIndex = Panel.GetZIndex(mapLayer.Panel);

                            // try to only apply this for map layers.
                            if (Guid.TryParse(movedItemId, out var movedLayerId))
                            {
                                LayerManager.SetLayerIndex(movedLayerId, otherItemIndex);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Shows or hides a tree item's content. Because it is async void, callers carry on while
        /// PopulateItem is awaited. The item is populated first so its children exist before the
        /// recursion, which runs unless bypassChildren is set. Non-image items with a Guid id are
        /// general layers and are only repositioned on the canvas. Other map or layer items update
        /// their parents, then their visibility through IMapTreeView or, without one, the WMS
        /// provider.
        /// </summary>
        private async void EnableLayer(MapTreeItem layer, bool isEnabled, bool bypassChildren = false)
        {
            if (layer == null)
            {
                return;
            }

            var iMapTreeView = MapEngine as IMapTreeView;
            if (iMapTreeView != null)
            {
                await iMapTreeView.PopulateItem(layer);
            }

            if (!bypassChildren) // Recursively goes through all children to enable
            {
                // The list has one entry per item, so children are visited whenever Items is
                // non-empty.
                var populato = layer.Items.Select(i => !i.IsEmpty).ToList();
                if (populato.Count > 0)
                {
                    foreach (MapTreeItem child in layer.Children)
                    {
                        EnableLayer(child, isEnabled);
                    }
                }
            }

            var geoMapCanvas = LayerSelection as GeographicMapCanvas;
            // Only map and layer items reach the map. Groups and other types stop here once their
            // children have been handled.
            if ((layer.IsMap || layer.IsLayer))
            {
                var itemId = layer.Id;
                if (layer.Type != MapTreeItemType.Image && Guid.TryParse(itemId, out var layerId))
                {
                    geoMapCanvas?.RepositionLayer(layerId);
                    return;
                }

                /* When a layer is toggled on, to ensure it is showing up, we need to toggle on its parents so that the content can be displayed
                 * When a layer is toggled off, we want the same behavior, but we need to check that other sibilings are OFF, otherwise parents should stay as is
                 */
                if (layer.Parent != null)
                {
                    // Do not toggle the parent if there are more siblings with the same state in order to only display the modified state.
                    // Ex: a map with 3 layers, we "check" on layer 1. This check will be propagated to the layers 2 and 3, but if
                    // layer 2 and 3 were already checked, we do not want to continue the "check" behavior on the parent
                    if ((layer.Parent.Items.Count == 1) || // Nothing else has the same parent
                        (!isEnabled && !layer.Parent.IsChecked) || // on unchecking
                        (isEnabled && !layer.Parent.IsChecked && !(layer.Parent.IsCheckedOrPartialChecked))) // on checking
                    {
                        // bypassChildren is true, so the parent is updated without walking back
                        // down into this item and its siblings.
                        EnableLayer(layer.Parent as MapTreeItem, isEnabled, true);
                    }
                }

                if (iMapTreeView != null)
                {
                    IsCustomLayerDirty = true;
                    // Fire-and-forget, so the tree carries on while the engine applies the
                    // visibility.
                    TaskEx.FireAndForget(iMapTreeView.SetItemVisibility(layer, isEnabled));
                }
                else if (geoMapCanvas?.WmsProvider != null)
                {
                    // WMS layers are addressed by title. The provider is then rebuilt once for all
                    // changes made in this dispatcher turn.
                    geoMapCanvas.WmsProvider.Configuration.SetLayersVisibility(new List<string>() { layer.Title }, isEnabled);
                    RefreshWmsLayerConfig(geoMapCanvas);
                }
            }
        }

        /// <summary>
        /// Refreshes LayerSelection's layers when it is set, then rebuilds the tree; the
        /// entity-invalidation handler uses this.
        /// </summary>
        private async Task InitializeLayersAsync()
        {
            if (LayerSelection != null)
            {
                await LayerSelection.InitializeLayersAsync();
            }

            BuildTreeView();
        }

        /// <summary>
        /// Queues at most one provider recreation per dispatcher turn. The first call sets
        /// m_deferredWmsRefresh and posts the action; later calls see the flag and return. Example:
        /// unchecking ten WMS layers in one click queues one recreation, which reads the
        /// configuration after all ten changes. A MapHost recreates through the host, otherwise the
        /// canvas does.
        /// </summary>
        private void RefreshWmsLayerConfig(GeographicMapCanvas geoMap)
        {
            if (!m_deferredWmsRefresh)
            {
                m_deferredWmsRefresh = true;
                Action execute = () =>
                {
                    if (m_deferredWmsRefresh)
                    {
                        m_deferredWmsRefresh = false;
                        if (m_mapInstance is MapHost host)
                        {
                            host.RecreateWmsProvider(geoMap.WmsProvider.Configuration, geoMap.WmsProvider.GetCredentials);
                        }
                        else
                        {
                            geoMap.RecreateWmsProvider(geoMap.WmsProvider.Configuration, geoMap.WmsProvider.GetCredentials);
                        }
                    }
                };
                Dispatcher.BeginInvoke(execute);
            }
        }

        /// <summary>
        /// The binding is two-way and updates its source on every property change, so the tree item
        /// and the source object stay in step in both directions.
        /// </summary>
        private static void ApplyBinding(DependencyObject item, object source, string path, DependencyProperty property, IValueConverter converter = null)
        {
            var binding = new Binding
            {
                Source = source,
                Path = new PropertyPath(path),
                Mode = BindingMode.TwoWay,
                Converter = converter,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };
            BindingOperations.SetBinding(item, property, binding);
        }

        /// <summary>
        /// Builds a general-node item for one LayerManager layer. Priority is the panel's z-index
        /// and Opacity a percentage, e.g. 0.75 becomes 75. IsChecked and Opacity are then bound
        /// two-way to the layer, so checking the item sets IsDisplayed directly.
        /// </summary>
        private static MapTreeItem BuildItem(MapVisualsLayer layer, IMapTreeItem parent)
        {
            var ret = new MapTreeItem(parent.Configurer)
            {
                Parent = parent,
                Title = layer.Title,
                Icon = layer.Icon,
                Id = layer.Id.ToString(),
                Priority = Panel.GetZIndex(layer.Panel),
                Opacity = (int)(layer.Opacity * 100),
                IsChecked = layer.IsDisplayed,
                Type = MapTreeItemType.Layer
            };
            ApplyBinding(ret, layer, nameof(layer.IsDisplayed), MapTreeItem.IsCheckedProperty);
            ApplyBinding(ret, layer, nameof(layer.Opacity), MapTreeItem.OpacityProperty, new OpacityConverter());

            return ret;
        }

        /// <summary>
        /// Depth-first search from node for the first Layer item whose Title equals layerToSelect
        /// (ordinal, case-sensitive). Groups are searched recursively and other types skipped.
        /// Returns false on null arguments or no match.
        /// </summary>
        private static bool SelectLayer(MapTreeItem node, string layerToSelect)
        {
            if (layerToSelect != null && node != null)
            {
                foreach (Object item in node.Children)
                {
                    var layer = item as MapTreeItem;
                    if (layer != null)
                    {
                        if (layer.Type == MapTreeItemType.Layer &&
                            layer.Title.Equals(layerToSelect))
                        {
                            layer.IsSelected = true;
                            return true;
                        }
                        if (layer.Type == MapTreeItemType.LayerGroup && SelectLayer(layer, layerToSelect))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Picks the LayerManager layers for the general node and passes them to EndBuildTreeView.
        /// Without HideEmptyLayers every MapVisualsLayer is a candidate. With it, KML layers are
        /// always kept, non-displayable layers are dropped, and empty childless layers are set
        /// aside, coming back only if a map object refers to their id.
        /// </summary>
        private void BuildGeneralLayers()
        {
            // A set, so a layer added in the main loop and again by the special cases below
            // appears only once.
            var detectedMapLayers = new HashSet<MapVisualsLayer>();
            m_emptyLayers.Clear();

            if (LayerManager?.Layers != null)
            {
                foreach (var layer in LayerManager.Layers)
                {
                    if (layer is not MapVisualsLayer mapLayer)
                    {
                        continue;
                    }

                    if (HideEmptyLayers && mapLayer is not KmlLayer)
                    {
                        if (!mapLayer.IsDisplayable)
                        {
                            continue;
                        }

                        // Find empty layers
                        if (LayerManager.IsLayerEmpty(mapLayer.Id) && mapLayer.Children.Count == 0)
                        {
                            m_emptyLayers.Add(mapLayer);
                            continue;
                        }
                    }

                    detectedMapLayers.Add(mapLayer);
                }
            }

            // If there are some empty layers and they contain a child, render them
            if (GetMapObjects() is List<IMapObject> mapObjects && mapObjects.Count > 0)
            {
                foreach (var layer in m_emptyLayers)
                {
                    if (mapObjects.Any(x => x.LayerId == layer.Id))
                    {
                        detectedMapLayers.Add(layer);
                    }
                }
            }

            // When any of these three layers is present, HideEmptyLayers is on and the FOV layer
            // was left out, the FOV layer is taken from LayerManager and added back.
            if (detectedMapLayers.Any(x => x.Id == new Guid("{4C3AD830-61B2-43C4-BD71-36E5AA4ED7FB}") || x.Id == new Guid("{52BEB288-0162-42DE-B535-A0868C0189DA}") || x.Id == new Guid("{B58EC961-8673-4E09-B86C-E61654B48DAB}")))
            {
                if (detectedMapLayers.All(x => x.Id != DefaultMapLayers.FovId) && HideEmptyLayers)
                {
                    if (LayerManager?.Layers != null)
                    {
                        foreach (var layer in LayerManager.Layers)
                        {
                            if (layer.Id == DefaultMapLayers.FovId)
                            {
                                detectedMapLayers.Add(layer as MapVisualsLayer);
                                break;
                            }
                        }
                    }
                }
            }

            // Final filter, applied in every mode and also to the layers added back above: only
            // displayable layers that are not always displayed remain.
            var displayableLayers = detectedMapLayers.ToArray().Where(l => l.IsDisplayable && !l.IsAlwaysDisplayed);
            m_visualLayers = displayableLayers.ToList();
            EndBuildTreeView();
        }

        /// <summary>
        /// Never returns null: a missing map instance or a null result gives an empty list.
        /// </summary>
        private IList<IMapObject> GetMapObjects()
        {
            return m_mapInstance?.GetMapObjects() ?? new List<IMapObject>();
        }

        /// <summary>
        /// Builds the general node on the dispatcher, and only if the workspace offers an
        /// IMapObjectBuilderService; otherwise neither node is built. m_workspace must already be
        /// set by Initialize. The action sorts layers by z-index, highest first, removes and
        /// disposes the old node, and inserts a new one at position 0 if layers remain. It then
        /// selects the requested layer, starts the custom-node build with a fresh token and
        /// refreshes IsAnyLayers at background priority.
        /// </summary>
        private void EndBuildTreeView()
        {
            var iMapObjectBuilderService = m_workspace.Services.Get<IMapObjectBuilderService>();
            if (iMapObjectBuilderService != null)
            {
                Action act = () =>
                {
                    m_visualLayers = m_visualLayers.OrderByDescending(l => Panel.GetZIndex(l.Panel)).ToList();

                    // Add GIS layers first in the tree
                    if (m_mapItems.Contains(m_generalNode))
                    {
                        m_mapItems.Remove(m_generalNode);
                    }

                    DisposeGeneralNode();
                    if (m_visualLayers.Count > 0)
                    {
                        m_generalNode = new MapTreeItem(Guid.Empty)
                        {
                            Type = MapTreeItemType.LayerGroup,
                            Title = TLanguage.GetString(1373),
                            IsExpanded = m_generalNodeWasExpanded,
                            Priority = 0
                        };

                        foreach (var layer in m_visualLayers)
                        {
                            m_generalNode.Add(BuildItem(layer,  m_generalNode));
                        }

                        m_generalNode.UpdateCheckState();
                        m_mapItems.Insert(0, m_generalNode);
                    }

                    // SelectLayer returns false straight away when there is no general node.
                    SelectLayer(m_generalNode, m_layerToSelect);
                    // Creating the token cancels any custom-node build still running from an
                    // earlier pass.
                    TaskEx.FireAndForget(BuildCustomNodeAsync(CreateCustomNodeToken()));
                    Dispatcher.BeginInvoke(DispatcherPriority.Background, (Action)RefreshIsAnyLayers);
                };
                Dispatcher.BeginInvoke(act);
            }
        }

        /// <summary>
        /// Cancels and disposes the previous source before creating a new one, so only the latest
        /// custom-node build can run to the end.
        /// </summary>
        private CancellationToken CreateCustomNodeToken()
        {
            DisposeCustomNodeToken();
            m_customNodeTokenSource = new CancellationTokenSource();
            return m_customNodeTokenSource.Token;
        }

        private void DisposeCustomNodeToken()
        {
            if (m_customNodeTokenSource != null)
            {
                m_customNodeTokenSource.Cancel();
                m_customNodeTokenSource.Dispose();
                m_customNodeTokenSource = null;
            }
        }

        /// <summary>
        /// Any left click inside the control closes the advanced popup. The popup is used directly,
        /// so Initialize must have run.
        /// </summary>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            if (m_bubblePopup.IsOpen)
            {
                m_bubblePopup.IsOpen = false;
            }
        }

        /// <summary>
        /// Subscribe and unsubscribe both go through the current workspace, so Dispose detaches
        /// what Initialize attached. Without a proxy both do nothing.
        /// </summary>
        private void SubscribeEntityManager()
        {
            if (m_workspace?.Proxy != null)
            {
                m_workspace.Proxy.EntityManager.EntityInvalidated += OnProxyEntityInvalidated;
            }
        }

        private void UnsubscribeEntityManager()
        {
            if (m_workspace?.Proxy != null)
            {
                m_workspace.Proxy.EntityManager.EntityInvalidated -= OnProxyEntityInvalidated;
            }
        }

        /// <summary>
        /// Initialize the Map layer selection control.
        /// </summary>
        /// <param name="workspace">The workspace.</param>
        /// <param name="mapInstance">The map instance.</param>
        public void Initialize(IWorkspace workspace, IMapInstance mapInstance = null)
        {
            m_proxy = workspace.Proxy;
            m_workspace = workspace;
            m_mapInstance = mapInstance;
            // The cast requires the workspace to implement IApplicationAware and throws if it does
            // not.
            IsConfigTool = ((IApplicationAware)workspace).ApplicationType == ApplicationType.SynergisConfigToolX;
            SubscribeEntityManager();
            // The advanced editor opens to the right of its button; OnBubblePopupClosed reads the
            // editor's IsDirty flag.
            m_bubblePopup = new BubblePopup() { DesiredPosition = BubblePosition.Right, BubbleContent = new LayerAdvancedSelection() };
            m_bubblePopup.Closed += OnBubblePopupClosed;
            // DisplayBackground is read only here, at initialization, to choose the tree view's
            // brushes.
            if (!DisplayBackground)
            {
                m_treeView.Background = Brushes.Transparent;
                m_treeView.BorderBrush = Brushes.Transparent;
                m_treeView.BorderThickness = new Thickness(0);
            }
        }

        /// <summary>
        /// Sets the current map id.
        /// </summary>
        /// <param name="mapGuid">The map id.</param>
        public void SetMapId(Guid mapGuid)
        {
            // An area resolves to its map's id and a missing entity gives Guid.Empty. An entity
            // that is neither a map nor an area leaves MapId unchanged.
            var map = m_proxy.EntityManager.GetEntity<IBOEntity>(mapGuid);
            if (map == null)
            {
                MapId = Guid.Empty;
            }
            else
            {
                if (map is IBOMap)
                {
                    MapId = mapGuid;
                }

                if (map is IBOArea area)
                {
                    MapId = area.Map;
                }
            }
        }

        /// <summary>
        /// Refreshes the available layers asynchronously.
        /// </summary>
        public async Task RefreshLayersAsync(List<ISpecificMapConfiguration> customLayers = null)
        {
            // m_isRefreshing blocks the rebuild that SetHideEmptyLayers may trigger through the
            // HideEmptyLayers callback. Layers are therefore initialized first and the tree is
            // built once, at the end.
            m_isRefreshing = true;
            if (LayerSelection != null)
            {
                SetHideEmptyLayers();
                await LayerSelection.InitializeLayersAsync();
            }

            m_refreshRetriesCount = 0;
            m_customNodeWasExpanded = m_customNode != null && m_customNode.IsExpanded;
            // With an engine tree view, the general node is rebuilt collapsed.
            if (MapEngine is IMapTreeView)
            {
                m_generalNodeWasExpanded = false;
            }

            // Removing the custom node makes BuildCustomNodeAsync rebuild it from the new
            // configuration instead of reusing the old one.
            DisposeCustomNode();

            // Only a non-empty list is kept. Null and an empty list both leave the cache null, so
            // the custom-node build reloads the configurations from the proxy.
            if (customLayers == null || customLayers.Count > 0)
            {
                m_mapConfigurationCached = customLayers;
            }
            else
            {
                m_mapConfigurationCached = null;
            }

            m_isRefreshing = false;
            BuildTreeView();
        }

        /// <summary>
        /// Clear the custom node from the current map.
        /// </summary>
        public void ClearCustomNode()
        {
            DisposeCustomNode();
        }

        /// <summary>
        /// Build the tree view of available layers
        /// </summary>
        /// <param name="layerToSelect">The name or the id of the layer to select</param>
        public void BuildTreeView(string layerToSelect = null)
        {
            // Ignored while RefreshLayersAsync runs; that method does its own build at the end.
            if (m_isRefreshing)
            {
                return;
            }

            // While the map still looks unloaded, the old general node is removed, IsAnyLayers is
            // cleared and a timer retries later; see RefreshDelayedNeeded.
            if (RefreshDelayedNeeded())
            {
                if (m_generalNode != null)
                {
                    m_mapItems.Remove(m_generalNode);
                }

                IsAnyLayers = false;
                return;
            }

            m_layerToSelect = layerToSelect;
            m_refreshRetriesCount = 0;
            // Expansion is recorded before the list is cleared, so the new general node opens the
            // same way.
            m_generalNodeWasExpanded = (m_generalNode != null) && m_generalNode.IsExpanded;
            // Removes both nodes from the list. The custom node object survives, and
            // BuildCustomNodeAsync adds it back if it still holds real items.
            m_mapItems.Clear();

            BuildGeneralLayers();

            RefreshIsAnyLayers();
        }

        /// <summary>
        /// Gets the layers that will need to be imported.
        /// </summary>
        /// <returns>
        ///   The custom layers configuration of the map.
        /// </returns>
        public List<ISpecificMapConfiguration> GetCustomLayers()
        {
            // Returns an empty list rather than null when there is no custom node.
            var ret = new List<ISpecificMapConfiguration>();

            var layers = GetLayerToImport();

            if (layers != null) return layers.ToList();

            return ret;
        }

        private void DisposeGeneralNode()
        {
            if (m_generalNode != null)
            {
                m_generalNode.Dispose();
                m_generalNode = null;
            }
        }

        /// <summary>
        /// Removes the node from the list, disposes it and clears the field; the cleared field is
        /// what makes the next BuildCustomNodeAsync build anew.
        /// </summary>
        private void DisposeCustomNode()
        {
            if (m_customNode != null)
            {
                if (m_mapItems.Contains(m_customNode))
                {
                    m_mapItems.Remove(m_customNode);
                }

                m_customNode.Dispose();
                m_customNode = null;
            }
        }

        /// <summary>
        /// Sets the flag to hide empty layers if the map is currently configured with the same flag.
        /// </summary>
        public void SetHideEmptyLayers()
        {
            // Follows the map's stored setting; with no proxy or no map for MapId, hiding is
            // turned off. A changed value fires OnHideEmptyLayersChangedCallback.
            if (m_proxy?.EntityManager.GetEntity<IBOMap>(MapId) is { } map)
            {
                HideEmptyLayers = map.HideEmptyLayers;
            }
            else
            {
                HideEmptyLayers = false;
            }
        }

        private void RefreshIsAnyLayers()
        {
            // True when a top-level node is checked or partially checked, when any general layer
            // was found, or when the custom node has items.
            IsAnyLayers = m_mapItems != null && m_mapItems.Any(i => i.IsChecked || i.IsPartialChecked) || (m_visualLayers?.Count > 0) || m_customNode?.Items?.Count > 0;
        }

        /// <summary>
        /// Delays the build while the map looks unloaded: no map objects, pinned panel,
        /// HideEmptyLayers on, no LayerManager views and fewer than five retries. A running timer
        /// is stopped before a new one-second timer starts; otherwise the timer is stopped and the
        /// build goes ahead. Example: counts 0 to 4 each schedule a retry, and at the fifth tick
        /// the count is 5, so the tree is built whatever its state.
        /// </summary>
        private bool RefreshDelayedNeeded()
        {
            if (GetMapObjects().Count == 0 && IsLayerPanelPinned && HideEmptyLayers && LayerManager.Views.Count == 0 && m_refreshRetriesCount < MaxRefreshRetriesCount)
            {
                if (m_refreshLayersDelayedTimer != null && m_refreshLayersDelayedTimer.IsEnabled)
                {
                    m_refreshLayersDelayedTimer.Stop();
                    m_refreshLayersDelayedTimer = null;
                }

                m_refreshLayersDelayedTimer = new DispatcherTimer(TimeSpan.FromSeconds(1), DispatcherPriority.Normal, OnRefreshDelayedTimerTick, Dispatcher);
                m_refreshLayersDelayedTimer.Start();
                return true;
            }

            m_refreshLayersDelayedTimer?.Stop();
            return false;
        }

        private void OnRefreshDelayedTimerTick(object sender, EventArgs e)
        {
            // The count goes up before the rebuild so the retry limit is reached. Stopping the
            // sender afterwards leaves running any new timer that BuildTreeView has just started.
            m_refreshRetriesCount++;
            BuildTreeView();
            (sender as DispatcherTimer)?.Stop();
        }

        /// <summary>
        /// Swaps priorities between the moved item and the item at newIndex, stores both in the
        /// cached configuration and refreshes the Children view. Example: priorities 5 and 3 become
        /// 3 and 5.
        /// </summary>
        private void MoveVisualList(IMapTreeItem item, MapTreeItem parent, int newIndex)
        {
            var itemPriority = item.Priority;
            item.Priority = parent.Items[newIndex].Priority;
            parent.Items[newIndex].Priority = itemPriority;

            SetItemPriority(item);
            SetItemPriority(parent.Items[newIndex]);
            parent.Children.Refresh();
        }

        #region Map customization

        /// <summary>
        /// Turns the custom node back into one SpecificMapConfiguration per Configurer. Groups
        /// directly under the custom node, such as the operational and base groups, are flattened
        /// one level, so their items are saved beside top-level items. Each item becomes a
        /// CustomMapLayer carrying check state, opacity, refresh rate and priority as ZIndex.
        /// Returns null when there is no custom node.
        /// </summary>
        private IEnumerable<ISpecificMapConfiguration> GetLayerToImport()
        {
            if (m_customNode == null)
            {
                return null;
            }

            var ret = new List<SpecificMapConfiguration>();
            var flattenItems = new List<IMapTreeItem>();

            foreach (var item in m_customNode.Items.ToList())
            {
                if (item.Type == MapTreeItemType.LayerGroup)
                {
                    flattenItems.AddRange(item.Items);
                }
                else
                {
                    flattenItems.Add(item);
                }
            }

            foreach (var group in flattenItems.GroupBy(i => i.Configurer))
            {
                var layers = new List<IMapTreeItem>(group);
                var customLayers = new List<CustomMapLayer>();
                foreach (var layer in layers)
                {
                    // Workaround to hide the root item loading spinner
                    // Placing IsFetchingChildren as an interface member instead of implementation actually includes it on deserialization
                    // because of @json which is used by Synergis to return the Map Layers in memory
                    // This is needed otherwise when validating the map layers in the map validation tool, we get silly error messages
                    // Safeguard so the spinner node does not get POCO'ed
                    var isPartialChecked = layer.IsPartialChecked && layer.Items != null && layer.Items.Count == 1 && layer.Items.Any(i => i.IsEmpty);


                    // Partial state is saved only for a layer whose single child is the loading
                    // placeholder, whose real state cannot be derived from children that were
                    // never loaded.
                    var customLayer = new CustomMapLayer
                    {
                        Id = layer.Id,
                        Title = layer.Title,
                        Url = layer.Path,
                        IsDisplayed = layer.IsChecked ,
                        Opacity = layer.Opacity,
                        RefreshRateTs = layer.RefreshRate,
                        ZIndex = layer.Priority,
                        IsPartialChecked = isPartialChecked
                    };

                    // wms specific tree
                    if (layer.Items != null && layer.Items.Count > 0)
                    {
                        // prevent serializing the empty spinner item.
                        if (layer.Items.Any(i => !i.IsEmpty))
                        {
                            // For each real child, every item GetCheckedLayers returns becomes a
                            // VisibleLayer. IsVisible needs checked and not partially checked, and
                            // GetSubItemCheckedLayers supplies the nested entries. Example: a
                            // legend L with leaf layers A and B yields entries A, B and L, where
                            // A's sub-list is [A] and L's is [A, B, L].
                            customLayer.SubLayers = new List<VisibleLayer>();
                            foreach (var child in layer.Items.Where(i => !i.IsEmpty))
                            {
                                foreach (var checkedLayer in GetCheckedLayers(child))
                                {
                                    var subItems = GetSubItemCheckedLayers(checkedLayer);
                                    var subLayers = new List<VisibleLayer>();
                                    if (subItems.Any())
                                    {
                                        foreach (var subItem in subItems)
                                        {
                                            subLayers.Add(new VisibleLayer
                                            {
                                                Id = subItem.Id,
                                                IsVisible = subItem.IsChecked,
                                                Opacity = subItem.Opacity,
                                                RefreshRateTs = subItem.RefreshRate
                                            });
                                        }
                                    }

                                    customLayer.SubLayers.Add(new VisibleLayer
                                    {
                                        Id = checkedLayer.Id,
                                        IsVisible = checkedLayer.IsChecked && !checkedLayer.IsPartialChecked,
                                        Opacity = checkedLayer.Opacity,
                                        RefreshRateTs = checkedLayer.RefreshRate,
                                        SubLayers = subLayers.Any() ? subLayers : null
                                    });
                                }
                            }
                        }
                    }

                    customLayers.Add(customLayer);
                }

                // Id is the Configurer shared by every item in the group.
                var wms = new SpecificMapConfiguration
                {
                    Id = group.Key,
                    Layers = customLayers
                };

                ret.Add(wms);
            }

            return new List<ISpecificMapConfiguration>(ret);
        }

        /// <summary>
        /// Collects Layer items and, for Legend items, their qualifying descendants followed by the
        /// legend itself. Check state is not examined here. Other types, such as maps, contribute
        /// nothing and are not descended into.
        /// </summary>
        private IList<IMapTreeItem> GetCheckedLayers(IMapTreeItem item)
        {
            var ret = new List<IMapTreeItem>();

            // not a server
            if (item.Type == MapTreeItemType.Layer)
            {
                ret.Add(item);
            }

            // group layer
            if (item.Type == MapTreeItemType.Legend && item.Items != null)
            {
                foreach (var i in item.Items)
                {
                    ret.AddRange(GetCheckedLayers(i));
                }
            }

            if (item.Type == MapTreeItemType.Legend)
            {
                ret.Add(item);
            }

            return ret;
        }

        /// <summary>
        /// Collects leaf Layer items, and legends after their descendants. It recurses into the
        /// children of every item whatever its type, so a layer with children gives its descendants
        /// but not itself.
        /// </summary>
        private IList<IMapTreeItem> GetSubItemCheckedLayers(IMapTreeItem item)
        {
            var ret = new List<IMapTreeItem>();

            // not a server
            if (item.Type == MapTreeItemType.Layer)
            {
                if (item.Items == null || item.Items.Count == 0)
                {
                    ret.Add(item);
                }
            }

            if (item.Items != null)
            {
                foreach (var i in item.Items)
                {
                    ret.AddRange(GetSubItemCheckedLayers(i));
                }
            }

            if (item.Type == MapTreeItemType.Legend)
            {
                ret.Add(item);
            }

            return ret;
        }

        /// <summary>
        /// Runs only for a GeographicMapCanvas with exactly one source: an engine tree view and no
        /// WMS provider, or a WMS provider and no engine tree view. With neither or both, it only
        /// expands the general node. Inside the static lock it re-checks cancellation after each
        /// wait and reuses an existing custom node. Otherwise it shows a placeholder, loads and
        /// caches the configurations if needed, builds the node and removes the placeholder.
        /// </summary>
        private async Task BuildCustomNodeAsync(CancellationToken token = default(CancellationToken))
        {
            var ls = LayerSelection;
            if (ls is not GeographicMapCanvas geoMapCanvas) return;
            var mapTreeView = MapEngine as IMapTreeView;
            var wmsProvider = geoMapCanvas.WmsProvider;

            var addMapTree = mapTreeView != null && wmsProvider == null;
            var addWms = mapTreeView == null && wmsProvider != null;

            if (!addMapTree && !addWms)
            {
                if (m_generalNode != null)
                {
                    m_generalNode.IsExpanded = true;
                }

                return;
            }

            using (await m_fillSpecificLayersLock.LockAsync())
            {
                if (token.IsCancellationRequested)
                {
                    return;
                }

                // A surviving node is added back only if it holds more than the placeholder and no
                // top-level item has its title; it is not rebuilt here.
                if (m_customNode != null)
                {
                    if ((m_customNode.Items.Count > 0 && !(m_customNode.Items.Count == 1 && m_customNode.Items[0].IsEmpty))
                        && !m_mapItems.Contains(m_customNode) && m_mapItems.All(i => i.Title != m_customNode.Title))
                    {
                        // Add the cached Custom Node back to the tree view if we added a customMap afterwards; otherwise, the items under the cached CustomNode will not be added to the TreeView.
                        m_mapItems.Add(m_customNode);
                    }
                    return;
                }
                // Adds a placeholder only if none is at top level, so a cancelled build that left
                // its placeholder behind does not cause a second one.
                AddLoadingWheelForCustomNode();

                // we need to build and expand the custom node ( it might have been build earlier ), to prevent the server name node node to disappear and rebuild in the tree view, we will cache in memory the list of custom maps shared between the 2 treeviews
                if (m_mapConfigurationCached == null)
                {
                    // Read from the proxy off the UI thread and cloned, so SetItemPriority edits
                    // the cloned layers.
                    var actualContent = await RetrieveSpecificMapsAsync(geoMapCanvas.CurrentMap);
                    if (actualContent != null)
                    {
                        m_mapConfigurationCached = CloneActualMaps(actualContent);
                    }
                }

                if (token.IsCancellationRequested)
                {
                    return;
                }

                if (addMapTree)
                {
                    await BuildMapTreeViewAsync(mapTreeView, token);
                }
                else if (addWms)
                {
                    await BuildWmsNodeAsync(wmsProvider, token);
                }

                if (token.IsCancellationRequested)
                {
                    return;
                }

                // Reached only without cancellation. A cancelled build leaves the placeholder in
                // place until a later build removes it or BuildTreeView clears the list.
                RemoveLoadingWheelForCustomNode();
            }
        }

        /// <summary>
        /// Builds the custom node for an IMapTreeView engine. Items come from the canvas's
        /// SpecificMaps when set, otherwise from the cached configurations, and the engine arranges
        /// them into folders. Map leaves get placeholder children, all maps are populated in
        /// parallel, and tiled Esri layers are split from the rest. The node, titled
        /// MapEngine.ToString(), is stored only when the engine returned folders and nothing was
        /// cancelled.
        /// </summary>
        private async Task BuildMapTreeViewAsync(IMapTreeView mapTreeView, CancellationToken token = default(CancellationToken))
        {
            if (mapTreeView == null || m_mapConfigurationCached == null)
            {
                return;
            }

            // The previous node is removed and disposed first, so a build that stores nothing
            // leaves m_customNode null and the next build starts over.
            DisposeCustomNode();

            if (LayerSelection is not GeographicMapCanvas geoMapCanvas) return;

            var customNode = new MapTreeItem(Guid.Empty)
            {
                Title = MapEngine.ToString(),
                Type = MapTreeItemType.LayerGroup,
                IsExpanded = m_customNodeWasExpanded
            };

            var treeItems = new List<IMapTreeItem>();
            if (geoMapCanvas.SpecificMaps != null)
            {
                treeItems = geoMapCanvas.SpecificMaps.ToList();
            }
            else
            {
                foreach (var item in m_mapConfigurationCached.Where(l => l.Layers != null))
                {
                    treeItems.AddRange(MapsHelper.CreateMapTreeItemsFromConfiguration(item, mapTreeView, customNode));
                }
            }

            // If cancelled during this wait, the unused node is disposed and m_customNode stays
            // null.
            var temp = (await mapTreeView.GetFolderTreeForItems(treeItems)).ToList();
            if (token.IsCancellationRequested)
            {
                customNode.Dispose();
                return;
            }

            foreach (MapTreeItem child in temp)
            {
                AddEmptyLayerUnderMaps(child);
            }

            if (temp.Any())
            {
                var flattenView = FlattenTreeViewForMaps(temp, customNode);

                try
                {
                    // The explicit check also catches a cancellation requested just as the
                    // populates completed; both cases dispose the node.
                    await Task.WhenAll(flattenView.Select(v => mapTreeView.PopulateItem(v, token))).WithCancellation(token);
                    token.ThrowIfCancellationRequested();
                }
                catch (OperationCanceledException)
                {
                    customNode.Dispose();
                    return;
                }

                var basedOnEsriItems = new List<IMapTreeItem>();
                var customItems = new List<IMapTreeItem>();

                foreach (var item in flattenView)
                {
                    // For each populated item, children are refreshed, its check state is
                    // recomputed from them and the engine syncs its own state.
                    item.UpdateChildren();
                    ((MapTreeItem)item).UpdateCheckState();
                    mapTreeView.SyncMapTreeItems(item);

                    if (item is IEsriLayerMapTreeItem esriItem && esriItem.LayerType.IsTiled())
                    {
                        basedOnEsriItems.Add(item);
                    }
                    else
                    {
                        customItems.Add(item);
                    }
                }

                if (token.IsCancellationRequested)
                {
                    return;
                }

                // Two sub-groups are made only when both kinds exist: operational layers with
                // Priority 0, and tiled base layers with Priority 1. Otherwise the items go
                // straight under the custom node, non-tiled ones first.
                if (basedOnEsriItems.Count > 0 && customItems.Count > 0)
                {
                    var operationalLayerNode = new MapTreeItem(Guid.Empty)
                    {
                        Title = TLanguage.GetString(16278),
                        Type = MapTreeItemType.LayerGroup,
                        IsExpanded = m_customNodeWasExpanded,
                        Parent = customNode,
                        Priority = 0
                    };
                    customItems.ForEach(l => { l.Parent = operationalLayerNode; operationalLayerNode.Add(l); });
                    operationalLayerNode.UpdateCheckState();
                    customNode.Add(operationalLayerNode);

                    var baseLayerNode = new MapTreeItem(Guid.Empty)
                    {
                        Title = TLanguage.GetString(16279),
                        Type = MapTreeItemType.LayerGroup,
                        IsExpanded = m_customNodeWasExpanded,
                        Parent = customNode,
                        Priority = 1
                    };
                    basedOnEsriItems.ForEach(l => { l.Parent = baseLayerNode; baseLayerNode.Add(l); });

                    baseLayerNode.UpdateCheckState();
                    customNode.Add(baseLayerNode);
                }
                else
                {
                    customItems.Concat(basedOnEsriItems).ForEach(l => customNode.Add(l));
                }
                
                if (customNode.Items.Count > 0)
                {
                    // The title comparison keeps a second node with the same title out of the top
                    // level.
                    if (m_mapItems.All(i => i.Title != customNode.Title))
                    {
                        m_mapItems.Add(customNode);
                    }

                    customNode.UpdateCheckState();
                }

                m_customNode = customNode;
            }
        }

        /// <summary>
        /// Builds the custom node for a WMS provider. Saved layers whose Id is a supported WMS
        /// server become reference items. Provider layers are kept if they or a descendant carry a
        /// saved title, and their children only if a reference item has the same title. Maps are
        /// flattened under a node titled with the provider name. Unlike the tree-view build,
        /// m_customNode is stored even when no layers were found.
        /// </summary>
        private async Task BuildWmsNodeAsync(WmsMapProvider provider, CancellationToken token = default(CancellationToken))
        {
            if (provider == null || m_mapConfigurationCached == null)
            {
                return;
            }

            // there might be an existing node for the custom content
            var customNode = new MapTreeItem(Guid.Empty)
            {
                Title = provider.Name,
                Type = MapTreeItemType.LayerGroup,
                IsExpanded = m_customNodeWasExpanded
            };

            var treeItems = new List<IMapTreeItem>();
            var supportedServerNames = MapsHelper.GetProviderSupportedServers(m_workspace, MappingType.Wms);
            foreach (var item in m_mapConfigurationCached.Where(l => l.Layers != null))
            {
                foreach (var customLayer in item.Layers)
                {
                    if (supportedServerNames.Contains(customLayer.Id))
                    {
                        // Saved sub-layers are copied into a new list, so the reference item does
                        // not share the cached list.
                        var children = customLayer.SubLayers == null ? new List<VisibleLayer>() : new List<VisibleLayer>(customLayer.SubLayers);
                        treeItems.Add(
                            new MapTreeItem(item.Id, customNode)
                            {
                                Id = customLayer.Id,
                                Title = customLayer.Title,
                                Path = customLayer.Url,
                                Type = MapTreeItemType.Map,
                                IsChecked = customLayer.IsDisplayed,
                                Opacity = customLayer.Opacity,
                                RefreshRate = customLayer.RefreshRateTs,
                                Priority = customLayer.ZIndex,
                                VisibleLayers = children,
                                IsLayerConfigurable = false
                            });
                    }
                }
            }

            // Load is awaited only when the provider's configuration has not been loaded yet.
            if (!provider.Configuration.IsConfigurationLoaded)
            {
                await provider.Load();
            }

            if (token.IsCancellationRequested)
            {
                return;
            }

            // this gets the names of the visible layers
            var visibleLayers = m_mapConfigurationCached.Where(i => i.Layers != null).SelectMany(i => i.Layers.Select(j => j.Title)).Select(i => i).Where(j => supportedServerNames.Contains(j)).ToList();
            // Keeps a provider layer when its own name, or any descendant's name, is in the saved
            // title list.
            var layers = provider.GetLayers().Where(x => IsPartOfWmsLayers(x, visibleLayers));
            var temp = new List<IMapTreeItem>();
            foreach (var layer in layers)
            {
                // Layers with children become expanded WMS groups and the others maps. The layer
                // name is also used as Id, which the check-state lookup below compares against.
                var root = new MapTreeItem(layer.Id)
                {
                    Type = layer.ChildrenLayers != null && layer.ChildrenLayers.Any() ? MapTreeItemType.WmsLayerGroup : MapTreeItemType.Map,
                    Title = layer.Name,
                    IsChecked = layer.IsVisible,
                    IsExpanded = layer.ChildrenLayers != null && layer.ChildrenLayers.Any(),
                    IsSelectable = true,
                    Id = layer.Name,
                    IsLayerConfigurable = false
                };
                PopulateWmsMapTreeItem(root, layer.ChildrenLayers, treeItems);
                AddEmptyLayerUnderMaps(root);
                temp.Add(root);
            }

            if (temp.Any())
            {
                foreach (var map in FlattenTreeViewForMaps(temp, customNode))
                {
                    // Example: a map named roads takes IsChecked from the reference item whose Id
                    // is roads; if there is no such item, it is checked.
                    map.IsChecked = treeItems.FirstOrDefault(l => l.Id.Equals(map.Id))?.IsChecked ?? true;

                    map.UpdateChildren();
                    customNode.Add(map);

                    if (map?.VisibleLayers?.Count > 0)
                    {
                        ((MapTreeItem)map).UpdateCheckStateRecursively();
                    }
                }

                if (customNode.Items.Count > 0)
                {
                    if (m_mapItems.All(i => i.Title != customNode.Title))
                    {
                        m_mapItems.Add(customNode);
                    }

                    customNode.UpdateCheckState();
                }
            }

            if (token.IsCancellationRequested)
            {
                return;
            }

            m_customNode = customNode;
        }

        // This is a recursive function
        private void PopulateWmsMapTreeItem(IMapTreeItem item, IList<WmsLayerInfo> layers, IList<IMapTreeItem> existingItems)
        {
            if (layers == null || !layers.Any())
            {
                return;
            }

            foreach (var layer in layers)
            {
                // A child with no saved entry is left out; its siblings are still processed.
                if (existingItems.All(i => i.Title != layer.Name))
                {
                    // hide the item
                    continue;
                }
                var layerItem = new MapTreeItem(layer.Id, item)
                {
                    Type = MapTreeItemType.Map,
                    Title = layer.Name,
                    IsChecked = layer.IsVisible,
                    IsSelectable = true,
                    Id = layer.Name,
                    IsLayerConfigurable = false
                };
                item.Add(layerItem);

                PopulateWmsMapTreeItem(layerItem, layer.ChildrenLayers, existingItems);
            }
        }
        
        /// <summary>
        /// True when the layer's name is in the list or, recursively, any descendant's name is.
        /// </summary>
        private bool IsPartOfWmsLayers(WmsLayerInfo layer, IList<string> layers)
        {
            if (layers.Contains(layer.Name))
            {
                return true;
            }

            return layer.ChildrenLayers != null && layer.ChildrenLayers.Any() && layer.ChildrenLayers.Any(l => IsPartOfWmsLayers(l, layers));
        }
        
        /// <summary>
        /// Copies each configuration into a new SpecificMapConfiguration holding the Clone of each
        /// of its layers. Configurations without layers are copied without setting Layers.
        /// </summary>
        private List<ISpecificMapConfiguration> CloneActualMaps(IList<ISpecificMapConfiguration> actualList)
        {
            var ret = new List<ISpecificMapConfiguration>();

            foreach (var item in actualList)
            {
                var subItem = new SpecificMapConfiguration
                {
                    Id = item.Id
                };
                if (item.Layers != null)
                {
                    subItem.Layers = new List<CustomMapLayer>();
                    foreach (var layer in item.Layers)
                    {
                        subItem.Layers.Add(layer.Clone() as CustomMapLayer);
                    }
                }

                ret.Add(subItem);
            }

            return ret;
        }

        private void AddLoadingWheelForCustomNode()
        {
            // Only add Loading wheel for custom node for the first time
            if (m_mapItems.FirstOrDefault(i => i.IsEmpty) == null)
            {
                // The placeholder has no parent, shows as fetching, and stands in for the custom
                // node at top level.
                var item = MapTreeItem.CreateLoadingWheelItem(null);
                item.IsFetchingChildren = true;
                m_mapItems.Add(item);
            }

        }

        /// <summary>
        /// Removes and disposes the first top-level placeholder, if there is one.
        /// </summary>
        private void RemoveLoadingWheelForCustomNode()
        {
            var loadingWheel = m_mapItems.FirstOrDefault(i => i.IsEmpty);

            if (loadingWheel != null)
            {
                m_mapItems.Remove(loadingWheel);
                loadingWheel.Dispose();
            }
        }

        /// <summary>
        /// Gives every childless map a placeholder child, recursing through containers. The
        /// placeholder marks a map as not populated yet; OnZoomToContentClicked and
        /// GetLayerToImport both test for a single empty child.
        /// </summary>
        private void AddEmptyLayerUnderMaps(MapTreeItem mapTreeItem)
        {
            if (mapTreeItem.IsMap)
            {
                // a map or layer is the end item
                if (mapTreeItem.Children == null || mapTreeItem.Children.Count == 0)
                {
                    var loadingWheel = MapTreeItem.CreateLoadingWheelItem(mapTreeItem);
                    mapTreeItem.Add(loadingWheel);
                }
            }

            if (mapTreeItem.IsContainer && mapTreeItem.Children != null)
            {
                foreach (MapTreeItem item in mapTreeItem.Children)
                {
                    AddEmptyLayerUnderMaps(item);
                }
            }
        }

        /// <summary>
        /// Collects text, map, layer and Esri layer items at any depth, reparents each one to
        /// parent and descends into containers; an item that is both is kept and descended into.
        /// The result is in ascending Priority order, stable for ties; e.g. priorities 2, 0, 1
        /// become 0, 1, 2.
        /// </summary>
        private List<IMapTreeItem> FlattenTreeViewForMaps(IList<IMapTreeItem> items, IMapTreeItem parent)
        {
            var ret = new List<IMapTreeItem>();
            foreach (var item in items)
            {
                if (item.Type == MapTreeItemType.Text || item.IsMap || item.IsLayer || item.Type == MapTreeItemType.EsriLayer)
                {
                    ret.Add(item);
                    item.Parent = parent;
                }

                if (item.IsContainer)
                {
                    ret.AddRange(FlattenTreeViewForMaps(item.Items, parent));
                }
            }

            return ret.OrderBy(i => i.Priority).ToList();
        }

        /// <summary>
        /// Gets the specific map configurations of a map from the proxy
        /// </summary>
        /// <returns>the specific map configurations, or null if the map is not found</returns>
        private Task<List<ISpecificMapConfiguration>> RetrieveSpecificMapsAsync(Guid mapId)
        {
            // Runs the proxy lookup on a thread-pool thread; the result is null when the map is
            // not found.
            return Task.Run(() =>
            {
                var map = m_proxy.EntityManager.GetEntity<IBOMap>(mapId);
                return map?.SpecificMaps;
            });
        }

        #endregion

        /// <summary>
        /// The popup is used without a null check, so Initialize must have run.
        /// </summary>
        private void CloseBubblePopup()
        {
            if (m_bubblePopup.IsOpen)
            {
                m_bubblePopup.IsOpen = false;
            }
        }
    }
}
