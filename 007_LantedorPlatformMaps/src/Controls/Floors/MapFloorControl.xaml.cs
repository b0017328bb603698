/*
 * A WPF control that lists the floor maps sharing a floors area with the current map, highest
 * floor first, with an optional active-alarm count on each floor. Initialize stores the workspace
 * and alarm monitoring and hooks entity invalidation, the parent canvas's size changes, alarm
 * changes and the "Map" option; Dispose removes those hooks. Setting CurrentMap recomputes
 * ParentId and CurrentFloorsArea and then rebuilds Floors, and setting CurrentFloorsArea rebuilds
 * Floors through its property callback. Floor, parent and area-menu clicks do not navigate
 * themselves: they raise ChangeFloorRequested with a map id, and the edit button raises
 * EditFloorsRequested with the area id. The reload paths read Workspace without a null check, so
 * Initialize has to run before either id property is set.
 */
using EntityInvalidatedEventArgs = Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs.EntityInvalidatedEventArgs;
using Lantedor.Collections;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform.Common.Core;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Platform.Maps.Helpers;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Windows.Data.Converters;
using Lantedor.Windows.Controls;
using Lantedor.Windows.Data.VisualTree;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.ComponentModel;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Lantedor.Synergis.Common.Interfaces;
using Lantedor.Platform.Windows.Controls;
using Lantedor.Workspace;
using Lantedor.Workspace.Options;
using Lantedor.Synergis.Common.Enumerations;
using EventUpdateData = Lantedor.Synergis.Routables.Events.EventUpdateData;
using IWorkspace = Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace;

namespace Lantedor.Platform.Maps.Controls.Floors
{
    public partial class MapFloorControl : UserControl, IDisposable
    {
        #region IDependencyProperties

        /// <summary>
        /// Each change runs OnCurrentMapChanged. WPF raises the callback only when the new Guid
        /// differs from the old one.
        /// </summary>
        internal static readonly DependencyProperty CurrentMapProperty = DependencyProperty.Register("CurrentMap", typeof(Guid), typeof (MapFloorControl), new PropertyMetadata(OnPropertyCurrentMapChanged));
        /// <summary>
        /// Each change runs LoadFloors, including changes made internally by UpdateCurrentArea or
        /// by the area context menu.
        /// </summary>
        internal static readonly DependencyProperty CurrentFloorsAreaProperty = DependencyProperty.Register("CurrentFloorsArea", typeof(Guid), typeof (MapFloorControl), new PropertyMetadata(OnPropertyCurrentFloorsAreaChanged));
        /// <summary>
        /// Kept in sync with the "MapDisplayAlarmsLinks" workspace option. When false, LoadFloors
        /// sets every floor's AlarmCount to 0.
        /// </summary>
        public static readonly DependencyProperty DisplayAlarmsLinksProperty = DependencyProperty.Register("DisplayAlarmsLinks", typeof(bool), typeof (MapFloorControl), new PropertyMetadata(false));
        internal static readonly DependencyProperty SupportsEditionProperty = DependencyProperty.Register("SupportsEdition", typeof(bool), typeof (MapFloorControl));
        internal static readonly DependencyProperty MaxFloorDisplayedProperty = DependencyProperty.Register("MaxFloorDisplayed", typeof(int), typeof (MapFloorControl));
        /// <summary>
        /// Recomputed at the end of LoadFloors, but only when the ParentId entity can be resolved.
        /// </summary>
        public static readonly DependencyProperty CanDisplayParentProperty = DependencyProperty.Register("CanDisplayParent", typeof(bool), typeof (MapFloorControl), new PropertyMetadata(false));

        #endregion IDependencyProperties

        #region Variables

        /// <summary>
        /// Nearest GeographicMapCanvas ancestor, found once in Initialize. Its SizeChanged event
        /// drives the height cap. It stays null if the control is not yet inside such a canvas.
        /// </summary>
        private GeographicMapCanvas m_parent;
        /// <summary>
        /// Nearest Grid ancestor. Its visible height caps m_grid.MaxHeight.
        /// </summary>
        private Grid m_parentGrid;
        /// <summary>
        /// True while a resize is queued on the dispatcher. Further SizeChanged events in a burst
        /// are ignored until that queued action runs.
        /// </summary>
        private bool m_isResizing;

        #endregion Variables

        #region Properties

        public bool CanDisplayParent
        {
            get { return (bool)GetValue(CanDisplayParentProperty); }
            set { SetValue(CanDisplayParentProperty, value); }
        }
        public Guid CurrentMap
        {
            get { return (Guid)GetValue(CurrentMapProperty); }
            set { SetValue(CurrentMapProperty, value); }
        }

        public Guid CurrentFloorsArea
        {
            get { return (Guid)GetValue(CurrentFloorsAreaProperty); }
            set { SetValue(CurrentFloorsAreaProperty, value); }
        }
        public bool DisplayAlarmsLinks
        {
            get { return (bool)GetValue(DisplayAlarmsLinksProperty); }
            set { SetValue(DisplayAlarmsLinksProperty, value); }
        }

        public bool SupportsEdition
        {
            get { return (bool)GetValue(SupportsEditionProperty); }
            set { SetValue(SupportsEditionProperty, value); }
        }
        public int MaxFloorDisplayed
        {
            get { return (int)GetValue(MaxFloorDisplayedProperty); }
            set { SetValue(MaxFloorDisplayedProperty, value); }
        }

        private IWorkspace Workspace { get; set; }
        private IMapMonitoring MapMonitoring { get; set; }

        /// <summary>
        /// First hierarchical parent of the current map's associated area. The parent button raises
        /// ChangeFloorRequested with this id. It keeps its previous value when the area is not an
        /// IBOSupportMaps.
        /// </summary>
        public Guid ParentId { get; private set; }

        /// <summary>
        /// Cleared and refilled by LoadFloors, then sorted by OrderPosition. RefreshAlarmCount
        /// updates AlarmCount on the existing items in place, without rebuilding the list.
        /// </summary>
        public SortableObservableCollection<MapFloorDataItem> Floors { get; } = new SortableObservableCollection<MapFloorDataItem>();

        #endregion

        #region Events

        /// <summary>
        /// Carries the map id to show: a clicked floor, the parent, or the same map after an area
        /// switch.
        /// </summary>
        public event EventHandler<Guid> ChangeFloorRequested;
        /// <summary>
        /// Carries the current floors area id.
        /// </summary>
        public event EventHandler<Guid> EditFloorsRequested;

        #endregion Events

        #region Methods

        public MapFloorControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Every step checks for null first, so calling Dispose on a control that was never
        /// initialized only runs those checks.
        /// </summary>
        public void Dispose()
        {
            if (Workspace?.Proxy?.EntityManager != null)
            {
                Workspace.Proxy.EntityManager.EntityInvalidated -= OnEntityInvalidated;
            }

            UnsubscribeParent();
            UnsubscribeMapMonitoring();
            UnsubscribeOptions();
        }

        /// <summary>
        /// Order matters. Converters and the invalidation hook need Workspace, which is used here
        /// without a null check. The ancestor lookups assume the control is already in the visual
        /// tree. The option sync runs last because it needs Workspace.Options.
        /// </summary>
        public void Initialize(IWorkspace workspace, IMapMonitoring mapMonitoring, bool supportEdit = false)
        {
            Workspace = workspace;
            MapMonitoring = mapMonitoring;
            SupportsEdition = supportEdit;
            InitializeConverters();

            Workspace.Proxy.EntityManager.EntityInvalidated += OnEntityInvalidated;
            
            m_parent = this.FindAncestor<GeographicMapCanvas>();
            m_parentGrid = this.FindAncestor<Grid>();

            SubscribeParent();
            SubscribeMapMonitoring();
            SubscribeOptions();

            // Only copies the option value. It does not reload floors; the next CurrentMap or area
            // change does that.
            UpdateDisplayAlarmslinks();
        }
        
        private void OnActiveAlarmsChanged(object sender, EventArgs e)
        {
            RefreshAlarmCount();
        }

        /// <summary>
        /// Checks in order and stops at the first match. A Reference change on the current area
        /// re-derives the area. A structural change to the floor set reloads Floors. Only when
        /// neither applies do active alarm-accessor updates refresh the counts, since a reload
        /// recomputes them anyway.
        /// </summary>
        private void OnEntityInvalidated(object sender, EntityInvalidatedEventArgs entityInvalidatedEventArgs)
        {
            var updateCurrentFloorAreaRequired = false;

            // UpdateCurrentArea reloads indirectly, and only when it actually changes
            // CurrentFloorsArea, because the property callback fires only when the value changes.
            if (entityInvalidatedEventArgs.Updates.Any(x => x.EntityGuid == CurrentFloorsArea && x.ValidFlag.HasFlag(ValidFlags.Reference)))
            {
                UpdateCurrentArea();
                return;
            }

            // Because && binds tighter than ||, a Modified flag matches only when the update is
            // for a listed floor's map. An AssociatedAreaUpdated flag matches whenever Floors has
            // any item, whatever entity the update is for.
            if (entityInvalidatedEventArgs.Updates.Any(x => Floors.Any(floor => floor.MapId == x.EntityGuid && x.ValidFlag.HasFlag(ValidFlags.Modified)  || x.ValidFlag.HasFlag(ValidFlags.AssociatedAreaUpdated))))
            {
                updateCurrentFloorAreaRequired = true;
            }
            else 
            {
                // A modified area that lists the current floors area among its hierarchical
                // parents may add, remove or rename a floor.
                foreach (var area in entityInvalidatedEventArgs.Updates.Where(x => x.EntityType == EntityType.Area && x.ValidFlag.HasFlag(ValidFlags.Modified)))
                {
                    var entity = Workspace.Proxy.EntityManager.GetEntity<IBOArea>(area.EntityGuid);
                    if (entity != null && entity.HierarchicalParents.Contains(CurrentFloorsArea))
                    {
                        updateCurrentFloorAreaRequired = true;
                        break;
                    }
                }

                if (updateCurrentFloorAreaRequired == false)
                {
                    // A modified map whose associated area is a child of the current floors area
                    // may change the floor set.
                    foreach (var map in entityInvalidatedEventArgs.Updates.Where(x => x.EntityType == EntityType.Map && x.ValidFlag.HasFlag(ValidFlags.Modified)))
                    {
                        var entity = Workspace.Proxy.EntityManager.GetEntity<IBOMap>(map.EntityGuid);
                        if (entity != null)
                        {
                            var areaEntity = Workspace.Proxy.EntityManager.GetEntity<IBOEntity>(CurrentFloorsArea);
                            if (areaEntity != null && areaEntity.HierarchicalChildren.Contains(entity.AssociatedArea))
                            {
                                updateCurrentFloorAreaRequired = true;
                                break;
                            }
                        }
                    }

                    if (updateCurrentFloorAreaRequired == false)
                    {
                        // Reached only when no reload is pending.
                        if (entityInvalidatedEventArgs.Updates.Any(x => x.EntityType == EntityType.AlarmAccessor && x.ValidFlag.HasFlag(ValidFlags.Active)))
                        {
                            RefreshAlarmCount();
                        }
                    }
                }
            }

            if (updateCurrentFloorAreaRequired)
            {
                LoadFloors();
            }
        }

        private void OnButtonEditFloorsClick(object sender, RoutedEventArgs e)
        {
            EditFloorsRequested?.Invoke(this, CurrentFloorsArea);
        }

        private void OnButtonParentMapClicked(object sender, RoutedEventArgs e)
        {
            ChangeFloorRequested?.Invoke(this, ParentId);
        }

        private void OnButtonGotoFloorClick(object sender, RoutedEventArgs e)
        {
            // The floor buttons are toggle buttons. This one is unchecked at once, so the click
            // only raises ChangeFloorRequested with the item's MapId and leaves no checked state
            // behind.
            var button = sender as ToggleButton;
            if (button != null)
            {
                button.IsChecked = false;
                var michelin = button.DataContext as MapFloorDataItem;
                if (michelin != null)
                {
                    ChangeFloorRequested?.Invoke(this, michelin.MapId);
                }
            }
        }

        /// <summary>
        /// When the toggle is already checked, the press is marked handled so the button does not
        /// toggle. The exception is a press that lands on the VectorButton named
        /// "ChangeFloorsAreaButton": that press is passed through so the area menu can open.
        /// </summary>
        private void OnButtonGotoFloorPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            var button = sender as ToggleButton;
            if (button != null)
            {
                // The ToggleButton.IsChecked state could be badly updated
                // when the mouse is released on the contextMenu button.
                if (button.IsChecked.HasValue)
                {
                    if (button.IsChecked.Value)
                    {
                        var hitResult = VisualTreeHelper.HitTest(button, e.GetPosition(button));
                        if (hitResult?.VisualHit != null)
                        {
                            var contextualButton = hitResult.VisualHit.FindParent<VectorButton>();
                            if (contextualButton?.Name == "ChangeFloorsAreaButton")
                            {
                                e.Handled = false;
                                return;
                            }
                        }
                        e.Handled = true;
                    }
                }
            }
        }

        private static void OnPropertyCurrentMapChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as MapFloorControl)?.OnCurrentMapChanged();
        }

        /// <summary>
        /// The cap is applied at Background priority so it reads the parent grid after layout has
        /// settled. Example: a visible height of 500 gives MaxHeight 290; a height of 200 gives
        /// 200.
        /// </summary>
        private void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (m_isResizing == false && m_parentGrid != null && m_parentGrid.ActualHeight > 0)
            {
                m_isResizing = true;
                Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
                    {
                        m_grid.MaxHeight = Math.Min(290, GetVisibleSize(m_parentGrid).Height);

                        m_isResizing = false;
                    }));
            }
        } 
        private static void OnPropertyCurrentFloorsAreaChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as MapFloorControl)?.OnCurrentFloorsAreaChanged();
        }

        /// <summary>
        /// Builds a menu of the other floors areas the clicked floor's map has FloorInfo for. It
        /// skips the current key, ids that do not resolve to an entity, and ids the helper reports
        /// as orphans. The menu opens only when it has at least one item. The event is always
        /// marked handled so the click does not reach the enclosing toggle button.
        /// </summary>
        private void OnChangeFloorsAreaButton(object sender, RoutedEventArgs e)
        {
            var button = sender as ButtonBase;
            if (button != null)
            {
                Guid currentKey = GetCurrentFloorsAreaKey();
                var contextMenu = button.ContextMenu;
                var floor = button.DataContext as MapFloorDataItem;
                if (floor != null && contextMenu != null)
                {
                    contextMenu.Items.Clear();
                    HashSet<Guid> orphanFloors = MapsHelper.GetOrphanFloorData(Workspace.Proxy, floor.MapId);
                    foreach (KeyValuePair<Guid, MapFloorData> data in Workspace.Proxy.EntityManager.GetEntity<IBOMap>(floor.MapId).FloorInfo)
                    {
                        if (currentKey != data.Key)
                        {
                            IBOEntity area = Workspace.Proxy.EntityManager.GetEntity<IBOEntity>(data.Key);
                            if ((area != null) && !orphanFloors.Contains(data.Key))
                            {
                                var imageControl = new Image();
                                imageControl.Height = 16;
                                imageControl.Source = EntityImage.GetSmallImage(Workspace.Proxy, data.Key);
                                var menuItem = new MenuItem();
                                menuItem.Header = area.Name;
                                menuItem.Icon = imageControl;

                                menuItem.Click += (o, args) =>
                                    {
                                        // Since C# 5, each foreach iteration has its own data
                                        // variable, so each item's handler captures its own key.
                                        // Setting the area first makes Floors reload through the
                                        // property callback before the map change is requested.
                                        CurrentFloorsArea = data.Key;
                                        ChangeFloorRequested?.Invoke(this, floor.MapId);
                                    };

                                contextMenu.Items.Add(menuItem);
                            }
                        }
                    }
                    if (button.ContextMenu?.Items.Count > 0)
                    {
                        button.ContextMenu.IsOpen = true;
                    }
                }
            }
            e.Handled = true;
        }

        /// <summary>
        /// Runs at ContextIdle, after the template is applied, so PART_VerticalScrollBar exists.
        /// Setting both width limits to 0 collapses the bar, while the ScrollViewer itself still
        /// scrolls.
        /// </summary>
        private void OnScrollViewerLoaded(object sender, RoutedEventArgs e)
        {
            // Keep the same behavior for scrollbar in WPF 3.5
            Dispatcher.BeginInvoke(new Action(() =>
            {
                m_scrollViewer.ApplyTemplate();

                var scrollBar = m_scrollViewer.Template?.FindName("PART_VerticalScrollBar", m_scrollViewer) as ScrollBar;
                if (scrollBar != null)
                {
                    scrollBar.MinWidth = scrollBar.MaxWidth = 0;
                }
            }), DispatcherPriority.ContextIdle);
        }

        /// <summary>
        /// Re-reads the option. Floors are reloaded only when display is turned on, so that each
        /// floor gets its real count instead of 0.
        /// </summary>
        private void OnDisplayAlarmsLinksOptionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            UpdateDisplayAlarmslinks();

            if (DisplayAlarmsLinks)
            {
                LoadFloors();
            }
        }

        #region Converters and Resources

        private void OnCurrentFloorsAreaChanged()
        {
            LoadFloors();
        }

        /// <summary>
        /// UpdateCurrentArea runs first so ParentId and CurrentFloorsArea match the new map; if the
        /// area changes, its callback already reloads once. The converter is updated before this
        /// reload so regenerated items compare against the new map. Scrolling comes last, when the
        /// items exist.
        /// </summary>
        private void OnCurrentMapChanged()
        {
            UpdateCurrentArea();

            var converter = FindResource("CurrentMapEqualityToBooleanConverter") as CurrentMapEqualityToBooleanConverter;
            if (converter != null)
            {
                converter.CurrentMap = CurrentMap;
            }

            LoadFloors();

            ScrollToSelectedItem();
        }

        /// <summary>
        /// Gives the XAML "EntityToNameConverter" resource the workspace it needs to resolve names.
        /// </summary>
        private void InitializeConverters()
        {
            (Resources["EntityToNameConverter"] as WorkspaceConverter)?.Initialize(Workspace);
        }

        #region LoadFloors

        /// <summary>
        /// Leaves everything unchanged when CurrentMap does not resolve to a map. CurrentFloorsArea
        /// is kept if it is still among the associated area's parents, otherwise it becomes the
        /// first parent. Example: with parents [A, B], current B stays B, while current C becomes
        /// A. An area with no parents, or one that is not an IBOArea, gives Guid.Empty.
        /// </summary>
        private void UpdateCurrentArea()
        {
            var map = Workspace.Proxy?.EntityManager?.GetEntity<IBOMap>(CurrentMap);
            if (map == null) return;

            IBOSupportMaps supportMaps = Workspace.Proxy?.EntityManager?.GetEntity<IBOSupportMaps>(map.AssociatedArea);
            if (supportMaps != null) 
            {
                ParentId = supportMaps.HierarchicalParents.FirstOrDefault();
            }
            
            IBOArea area = Workspace.Proxy.EntityManager.GetEntity<IBOArea>(map.AssociatedArea);
            if (area != null && area.HierarchicalParents.Count > 0)
            {
                if (!area.HierarchicalParents.Contains(CurrentFloorsArea))
                {
                    CurrentFloorsArea = area.HierarchicalParents[0];
                }
            }
            else
            {
                CurrentFloorsArea = Guid.Empty;
            }
        }

        /// <summary>
        /// Returns the key used to look up floor data in a map's FloorInfo. A federated-directory
        /// area is looked up under Guids.SystemConfiguration instead of its own id. An empty area
        /// stays empty.
        /// </summary>
        private Guid GetCurrentFloorsAreaKey()
        {
            var key = CurrentFloorsArea;
            if (CurrentFloorsArea != Guid.Empty)
            {
                IBOArea area = Workspace.Proxy.EntityManager.GetEntity<IBOArea>(CurrentFloorsArea);
                if (area != null && area.IsFederatedDirectory)
                {
                    key = Guids.SystemConfiguration;
                }
            }
            return key;
        }

        /// <summary>
        /// The sibling maps come from the helper. Each map that has FloorInfo under the current key
        /// becomes an item carrying its abbreviation, its order position, and floorInfo.Count &gt;
        /// 1, which is true when the map has floor data under more than one area key.
        /// </summary>
        private void LoadFloors()
        {
            Floors.Clear();
            HashSet<Guid> siblingsFloors = MapsHelper.GetSiblingFloors(Workspace.Proxy, CurrentFloorsArea, CurrentMap);
            Guid key = GetCurrentFloorsAreaKey();

            foreach (var mapId in siblingsFloors)
            {
                var map = Workspace.Proxy.EntityManager.GetEntity<IBOMap>(mapId);
                if (map == null) continue;
                var floorInfo = map.FloorInfo;

                // Patch for WPF Virtualisation : Remove previus level floors :
                if (map.EntityGuid == CurrentMap)
                {
                    // If the current map itself has no entry under the key, the whole list is
                    // discarded, including items added earlier in the loop, and loading stops with
                    // Floors empty.
                    if (!floorInfo.Any() || !floorInfo.ContainsKey(key))
                    {
                        Floors.Clear();
                        break;
                    }
                }

                if (floorInfo.Count > 0 && floorInfo.ContainsKey(key))
                {
                    var data = floorInfo[key];
                    var floorItem = new MapFloorDataItem(mapId, data.Abbreviation, data.OrderPosition, floorInfo.Count > 1);
                    if (MapMonitoring != null)
                    {
                        floorItem.AlarmCount = DisplayAlarmsLinks ? MapMonitoring.GetAlarmCount(mapId) : 0;
                    }

                    Floors.Add(floorItem);
                }
            }

            if (Floors.Any())
            {
                // Descending order puts the highest OrderPosition first. Example: positions 1, 3,
                // 2 display as 3, 2, 1 from the top.
                Floors.Sort(item => item.OrderPosition, ListSortDirection.Descending);
            } 
            
            var parentArea = Workspace.Proxy?.EntityManager.GetEntity<IBOEntity>(ParentId);
            if (parentArea != null)
            {
                // Shows the parent button only when the parent is not the system configuration
                // root, the application is not Config, the active page is a map page, and there
                // are at least two floors.
                CanDisplayParent = parentArea.EntityGuid != Guids.SystemConfiguration && Workspace.ApplicationType != ApplicationType.Config && Workspace?.ActiveMonitor?.ActivePage is IMapPage && Floors.Count >= 2;
            }
        }

        #endregion LoadFloors

        #endregion Converters and Resources

        #region Helper Methods

        /// <summary>
        /// Uses the layout clip's bounds when the element is clipped, so only the part actually on
        /// screen counts; otherwise uses the actual size.
        /// </summary>
        private Size GetVisibleSize(FrameworkElement element)
        {
            var geometry = LayoutInformation.GetLayoutClip(element);
            if (geometry == null)
            {
                return new Size(element.ActualWidth, element.ActualHeight);
            }

            return new Size(geometry.Bounds.Width, geometry.Bounds.Height);
        }

        /// <summary>
        /// Callable from any thread: it runs inline on the UI thread and is queued otherwise. It
        /// reads monitoring counts whatever DisplayAlarmsLinks is set to.
        /// </summary>
        private void RefreshAlarmCount()
        {
            var action = new Action(() =>
            {
                if (MapMonitoring == null)
                    return;

                foreach (var item in Floors)
                {
                    item.AlarmCount = MapMonitoring.GetAlarmCount(item.MapId);
                }
            });

            if (Dispatcher.CheckAccess())
            {
                action();
            }
            else
            {
                Dispatcher.BeginInvoke(action);
            }
        }

        private void SubscribeParent()
        {
            if (m_parent != null)
            {
                m_parent.SizeChanged += OnSizeChanged;
            }
        }

        private void UnsubscribeParent()
        {
            if (m_parent != null)
            {
                m_parent.SizeChanged -= OnSizeChanged;
            }
        }

        /// <summary>
        /// Uses the first item whose MapId equals CurrentMap. If no container has been generated
        /// for it yet, nothing scrolls.
        /// </summary>
        private void ScrollToSelectedItem()
        {
            foreach (var item in m_itemsControl.Items)
            {
                var obj = item as MapFloorDataItem;
                if (obj?.MapId == CurrentMap)
                {
                    var element = m_itemsControl.ItemContainerGenerator.ContainerFromItem(obj) as FrameworkElement;
                    if (element == null) return;
                    element.BringIntoView();
                    return;
                }
            }
        }

        private void SubscribeMapMonitoring()
        {
            if (MapMonitoring != null)
            {
                MapMonitoring.ActiveAlarmsChanged += OnActiveAlarmsChanged;
            }
        }

        private void UnsubscribeMapMonitoring()
        {
            if (MapMonitoring != null)
            {
                MapMonitoring.ActiveAlarmsChanged -= OnActiveAlarmsChanged;
            }
        }

        private void SubscribeOptions()
        {
            IOptionsExtension mapOption = Workspace?.Options["Map"];
            if (mapOption == null)
                return;
            mapOption.RegisterPropertyChangedCallback("MapDisplayAlarmsLinks", new PropertyChangedCallback(OnDisplayAlarmsLinksOptionChanged));
        }

        private void UnsubscribeOptions()
        {
            IOptionsExtension mapOption = Workspace?.Options["Map"];
            if (mapOption == null)
                return;
            mapOption.UnregisterPropertyChangedCallback("MapDisplayAlarmsLinks", new PropertyChangedCallback(OnDisplayAlarmsLinksOptionChanged));
        }

        /// <summary>
        /// Leaves DisplayAlarmsLinks unchanged when the "Map" option or its "MapDisplayAlarmsLinks"
        /// value is missing.
        /// </summary>
        private void UpdateDisplayAlarmslinks()
        {
            IOptionsExtension mapOption = Workspace?.Options["Map"];
            if (mapOption != null && mapOption["MapDisplayAlarmsLinks"] != null)
            {
                DisplayAlarmsLinks = (bool)mapOption["MapDisplayAlarmsLinks"];
            }
        }

        #endregion Helper Methods

        #endregion Methods
    }

    /// <summary>
    /// Returns true when the bound Guid equals CurrentMap and false for another Guid. A value that
    /// is not a Guid gives null. CurrentMap is pushed in by OnCurrentMapChanged through the
    /// resource lookup. ConvertBack always throws, so bindings through it are one-way.
    /// </summary>
    internal sealed class CurrentMapEqualityToBooleanConverter : IValueConverter
    {
        #region Properties

        public Guid CurrentMap { get; set; }

        #endregion Properties

        #region Methods

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is Guid)
                return (Guid)value == CurrentMap;
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion Methods
    }
}
