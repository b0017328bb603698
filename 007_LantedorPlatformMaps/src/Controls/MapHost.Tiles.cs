/*
 * Controls what the map host shows for each map object: the selection, tile bubbles, notification
 * bubbles, suppressed events, and objects added to or cleared from the map. Three collections
 * drive most decisions. m_currentlyMonitoring maps a UniqueId to the state of its open tile,
 * m_hiddenEventsItems holds views whose events are suppressed, and m_currentlySelected holds the
 * selected views. The Display methods check these collections before asking m_bubbleManager for a
 * bubble host and attaching content to it. Selection changes end with RefreshDisplayedContent,
 * SynchronizeSelection and the SelectionChanged event. CloseCurrentMap empties all of this state.
 */
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Geometry;
using Lantedor.Mapping;
using Lantedor.Mapping.Layers;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.Fields;
using Lantedor.Synergis.Common.Interfaces.Services;
using Lantedor.Synergis.Common.Interfaces.Tiles;
using Lantedor.Platform.Maps.Items;
using Lantedor.Platform.Maps.Logic.Cluster;
using Lantedor.Platform.Maps.Logic.SmartClick;
using Lantedor.Platform.Interfaces;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Threading.Tasks;
using Lantedor.Workspace;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using IMapObject = Lantedor.Platform.Interfaces.Maps.IMapObject;
using IMapObjectView = Lantedor.Platform.Interfaces.Maps.IMapObjectView;
using Point = System.Windows.Point;

namespace Lantedor.Platform.Maps.Controls;

public partial class MapHost : UserControl, IMapHost, IMapInstance, IWorkspaceExtension, IDisposable, IMapOverlaySupport, IEventLauncherSynchronize, IMapObjectsReference, IComponentConnector
{
    /// <summary>
    /// Hides the view's plain notification only when it is not an alarm and the view's links box is
    /// not open. The view is then recorded so that later Display calls skip it unless they are
    /// forced.
    /// </summary>
    public void HideEvents(IMapObjectView view)
    {
        if (view != null)
        {
            ILinksItem linksItem = view as ILinksItem;
            if (HasNotification(view) && !HasAlarmNotification(view) && (linksItem == null || !linksItem.IsLinksBoxOpen))
            {
                HideNotification(view);
            }

            // The match is on UniqueId, so two view instances of the same object produce a single
            // entry.
            if (m_hiddenEventsItems.All((IMapObjectView i) => i.UniqueId != view.UniqueId))
            {
                m_hiddenEventsItems.Add(view);
            }
        }
    }

    public void ShowEvents(IMapObjectView view)
    {
        if (view != null)
        {
            // The entry is found by UniqueId, so a different instance with the same id is removed
            // as well.
            if (m_hiddenEventsItems.Any((IMapObjectView i) => i.UniqueId == view.UniqueId))
            {
                m_hiddenEventsItems.Remove(m_hiddenEventsItems.First((IMapObjectView i) => i.UniqueId == view.UniqueId));
            }

            // The refresh runs even when no entry was removed, for example when the view was never
            // hidden.
            RefreshBubblesAndAlarms();
        }
    }

    public bool AreEventsHidden(IMapObjectView view)
    {
        return view != null && m_hiddenEventsItems.Any((IMapObjectView i) => i.UniqueId == view.UniqueId);
    }

    public IBOMap GetMap()
    {
        return GetMap(m_mapId);
    }

    /// <summary>
    /// The id may belong either to a map or to an entity that supports maps. When an IBOSupportMaps
    /// entity exists for the id, its Map id is looked up instead. An empty id or a missing proxy
    /// gives null.
    /// </summary>
    internal IBOMap GetMap(Guid apgOrMapId)
    {
        if (apgOrMapId == Guid.Empty || m_proxy == null)
        {
            return null;
        }

        Guid mapId = apgOrMapId;
        IBOSupportMaps entity = m_proxy.EntityManager.GetEntity<IBOSupportMaps>(mapId);
        if (entity != null)
        {
            mapId = entity.Map;
        }

        return m_proxy.EntityManager.GetEntity<IBOMap>(mapId);
    }

    public void CloseItem(IMapObjectView item)
    {
        CloseItem(new List<IMapObjectView> { item });
    }

    /// <summary>
    /// Detaches the items' bubbles, drops their open-tile entries, refreshes the display and then
    /// removes the items from the selection.
    /// </summary>
    public void CloseItem(IList<IMapObjectView> items)
    {
        m_bubbleManager.Detach(items);
        // The loop runs over a snapshot list, so removing entries from the concurrent dictionary
        // does not disturb it.
        List<KeyValuePair<Guid, ITileState>> monitoringSnapshot = m_currentlyMonitoring.ToList();
        List<Guid> itemIds = items.Select((IMapObjectView v) => v.UniqueId).ToList();
        foreach (KeyValuePair<Guid, ITileState> item in monitoringSnapshot)
        {
            if (itemIds.Contains(item.Key))
            {
                m_currentlyMonitoring.TryRemove(item.Key, out _);
            }
        }

        RefreshDisplayedContent();
        RemoveSelection(items);
    }

    public void RecreateWmsProvider(Lantedor.Mapping.Engine.GreatMaps.Providers.Wms.WmsProviderConfiguration config, ICredentials credentials)
    {
        if (m_geographicMapCanvas != null)
        {
            m_geographicMapCanvas.RecreateWmsProvider(config, credentials);
            // MapEngine is read again from the canvas after the provider is recreated, and all
            // views are then removed.
            MapEngine = m_geographicMapCanvas?.MapEngine;
            RemoveAllViews();
        }
    }

    public void SelectItem(Lantedor.Mapping.Interface.IMapObjectView item, bool zoomOnItem = true)
    {
        // Holding Ctrl or Shift adds the item to the current selection instead of replacing it.
        SelectItem(item, Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl) || Keyboard.IsKeyDown(Key.RightShift) || Keyboard.IsKeyDown(Key.LeftShift), zoomOnItem);
    }

    public void SelectItems(IList<Lantedor.Mapping.Interface.IMapObjectView> items)
    {
        SelectItems(items, keepCurrentSelection: false);
    }

    public void SelectItem(Guid itemId, bool keepCurrentSelection, bool zoomOnItem = true)
    {
        // An empty id, or an id with no view, changes nothing.
        if (!(itemId == Guid.Empty))
        {
            IMapObjectView view = GetView(itemId);
            if (view != null)
            {
                SelectItem(view, keepCurrentSelection, zoomOnItem);
            }
        }
    }

    public void SelectItem(Lantedor.Mapping.Interface.IMapObjectView item, bool keepCurrentSelection, bool zoomOnItem = true)
    {
        SelectItems(new List<Lantedor.Mapping.Interface.IMapObjectView> { item }, keepCurrentSelection, zoomOnItem);
    }

    public void RemoveFields(IMapObjectView view)
    {
        // For a cluster, Fields is cleared on every object it contains. Otherwise only the view's
        // own object is cleared.
        if (view is Cluster cluster)
        {
            foreach (IMapObject item in cluster.Items)
            {
                item.Fields = null;
            }
        }
        else
        {
            view.MapObject.Fields = null;
        }
    }

    /// <summary>
    /// Example: the selection is {A,B} and the items are {B,C}, with keepCurrentSelection false. A
    /// is detached unless its tile was moved, B stays, and C is marked selected. If
    /// keepCurrentSelection is true and the items are {B}, B is already selected and is detached,
    /// so the call toggles it.
    /// </summary>
    public void SelectItems(IList<Lantedor.Mapping.Interface.IMapObjectView> items, bool keepCurrentSelection, bool zoomOnItem = true)
    {
        List<Lantedor.Mapping.Interface.IMapObjectView> itemsToUpdate = items.ToList();
        List<IMapObjectView> viewsToDetach = new List<IMapObjectView>();
        if (!keepCurrentSelection && m_currentlySelected.Count > 0)
        {
            // The selected view's UniqueId is compared with the incoming item's Id.
            viewsToDetach.AddRange(from x in m_currentlySelected
                                   where itemsToUpdate.Find((Lantedor.Mapping.Interface.IMapObjectView i) => x.UniqueId == i.Id) == null && !m_bubbleManager.HasMovedTile(x)
                                   select x);
        }

        foreach (Lantedor.Mapping.Interface.IMapObjectView item in itemsToUpdate)
        {
            if (m_currentlySelected.Find((IMapObjectView x) => x.UniqueId == item.Id) == null)
            {
                // Items that are not the platform IMapObjectView are skipped and are never marked
                // selected.
                if (!(item is IMapObjectView mapObjectView))
                {
                    continue;
                }

                item.IsSelected = true;
                m_currentlySelected.Add(mapObjectView);
                // Only clustered views are zoomed to, and only when zoomOnItem is set.
                if (mapObjectView.IsClustered && zoomOnItem)
                {
                    ZoomOnView(mapObjectView.Id);
                }
            }
            else if (keepCurrentSelection && item is IMapObjectView item2)
            {
                viewsToDetach.Add(item2);
            }
        }

        DetachViews(viewsToDetach);
        RefreshDisplayedContent();
        // The ids returned by SynchronizeSelection become the payload of SelectionChanged.
        List<Guid> selectedGuids = SynchronizeSelection();
        if (this.SelectionChanged != null)
        {
            this.SelectionChanged(this, new GuidsEventArgs
            {
                SelectedGuids = selectedGuids
            });
        }
    }

    public IEnumerable<Guid> SmartClick(Coordinate coordinate)
    {
        // This needs the standard license and a map engine. The coordinate must convert to a pixel
        // and the current map must resolve, otherwise an empty list is returned.
        if (m_isStandardLicense && MapEngine != null)
        {
            Point? point = MapEngine.CoordinateToPixel(coordinate);
            if (point.HasValue)
            {
                SmartClickPosition clickPosition = new SmartClickPosition(point.Value.X, point.Value.Y);
                IBOMap map = GetMap(MapId);
                if (map != null)
                {
                    return SmartClickHandler.OnSmartClick(m_workspace, GetViews(), clickPosition, map, MapEngine, this);
                }
            }
        }

        return new List<Guid>();
    }

    public bool HasNotification(IMapObjectView view)
    {
        return m_bubbleManager.HasNotification(view);
    }

    public bool HasTile(IMapObjectView view)
    {
        return m_bubbleManager.HasTile(view);
    }

    public bool HasTopMostNotification(IMapObjectView view)
    {
        return m_bubbleManager.HasTopMostNotification(view);
    }

    public bool HasAlarmNotification(IMapObjectView view)
    {
        return m_bubbleManager.HasAlarmNotification(view);
    }

    public bool HasAlarmTile(IMapObjectView view, Guid alarmGuid, int alarmInstanceId)
    {
        return m_bubbleManager.HasAlarmTile(view, alarmGuid, alarmInstanceId);
    }

    public void DisplayTile(Lantedor.Mapping.Interface.IMapObjectView item)
    {
        DisplayTile(item, null);
    }

    /// <summary>
    /// Returns early for null content or a view that is not the platform type. Views with an open
    /// tile or hidden events are skipped unless force is set.
    /// </summary>
    public void DisplayTile(Lantedor.Mapping.Interface.IMapObjectView item, ITileContentGroup content, bool force = false)
    {
        if (!(item is IMapObjectView mapObjectView) || content == null)
        {
            return;
        }

        if (m_currentlyMonitoring.ContainsKey(mapObjectView.UniqueId) && !force)
        {
            return;
        }

        if (m_hiddenEventsItems.Any((IMapObjectView i) => i.UniqueId == mapObjectView.UniqueId) && !force)
        {
            return;
        }

        // For a MapItem, a new tile first detaches the item's notification and records the tile
        // state. A forced re-display attaches the content again but leaves the existing monitoring
        // entry as it is.
        if (mapObjectView is MapItem mapItem)
        {
            if (!m_currentlyMonitoring.ContainsKey(mapObjectView.UniqueId))
            {
                TileBubbleHost tileBubbleHost = m_bubbleManager.AssignTileBubble(mapItem, m_viewboxContainer);
                m_bubbleManager.DetachNotification(mapItem);
                tileBubbleHost.Attach(mapObjectView, this, content);
                m_currentlyMonitoring.TryAdd(mapObjectView.UniqueId, tileBubbleHost.TileBox.State);
                RefreshDisplayedContent();
                this.TileOpened?.Invoke(this, content.Current);
            }
            else if (force)
            {
                TileBubbleHost tileBubbleHost2 = m_bubbleManager.AssignTileBubble(mapItem, m_viewboxContainer);
                m_bubbleManager.DetachNotification(mapItem);
                tileBubbleHost2.Attach(mapObjectView, this, content);
                RefreshDisplayedContent();
                this.TileOpened?.Invoke(this, content.Current);
            }
        }
        else if (!m_currentlyMonitoring.ContainsKey(mapObjectView.UniqueId))
        {
            // A tile-capable view uses the ITileMapObjectView overload of Attach. Any other view
            // is attached as a plain IMapObjectView.
            if (mapObjectView is ITileMapObjectView tileMapObjectView)
            {
                TileBubbleHost tileBubbleHost3 = m_bubbleManager.AssignTileBubble(mapObjectView, m_viewboxContainer);
                tileBubbleHost3.Attach(tileMapObjectView, this, content);
                m_currentlyMonitoring.TryAdd(tileMapObjectView.UniqueId, tileBubbleHost3.TileBox.State);
                RefreshDisplayedContent();
                this.TileOpened?.Invoke(this, content.Current);
            }
            else if (mapObjectView != null)
            {
                TileBubbleHost tileBubbleHost4 = m_bubbleManager.AssignTileBubble(mapObjectView, m_viewboxContainer);
                tileBubbleHost4.Attach(mapObjectView, this, content);
                m_currentlyMonitoring.TryAdd(mapObjectView.UniqueId, tileBubbleHost4.TileBox.State);
                RefreshDisplayedContent();
                this.TileOpened?.Invoke(this, content.Current);
            }
        }
    }

    public void DisplayNotification(IMapObjectView view, Guid id, bool force = false)
    {
        if (view == null || id == Guid.Empty)
        {
            return;
        }

        // Unless forced, this skips views with an open tile, a top-most notification or hidden
        // events.
        if (!force && (m_currentlyMonitoring.ContainsKey(view.UniqueId) || HasTopMostNotification(view) || m_hiddenEventsItems.Any((IMapObjectView i) => i.UniqueId == view.UniqueId)))
        {
            return;
        }

        NotificationBubbleHost notificationBubbleHost = m_bubbleManager.AssignNotificationBubble(view, m_viewboxContainer);
        // When Attach reports failure, the bubble host is detached and the manager's notification
        // for the view is released as well.
        if (notificationBubbleHost != null && !notificationBubbleHost.Attach(view, id, this))
        {
            notificationBubbleHost.Detach();
            m_bubbleManager.DetachNotification(view);
        }
    }

    public void DisplayContent(IMapObjectView view, FrameworkElement content, Coordinate? location = null, bool force = false, bool autoHide = true, bool canClose = false)
    {
        // Unless forced, returns for a null view or content, a top-most notification, an open tile
        // or hidden events.
        if (!force && (view == null || content == null || HasTopMostNotification(view)))
        {
            return;
        }

        if (!force && m_currentlyMonitoring.ContainsKey(view.UniqueId))
        {
            return;
        }

        if (!force && m_hiddenEventsItems.Any((IMapObjectView i) => i.UniqueId == view.UniqueId))
        {
            return;
        }

        NotificationBubbleHost notificationBubbleHost = m_bubbleManager.AssignNotificationBubble(view, m_viewboxContainer);
        // AssignNotificationBubble can return null, and in that case nothing is shown.
        notificationBubbleHost?.Attach(view, this, content, location, autoHide, canClose);
    }

    public void DisplayNotificationTileContent(IMapObjectView view, FieldsCollection fields, bool force = false)
    {
        // An open tile, a top-most or alarm notification, or hidden events block the call. With
        // force set, the monitoring entry is dropped and processing continues.
        if (m_currentlyMonitoring.ContainsKey(view.UniqueId) || HasTopMostNotification(view) || HasAlarmNotification(view) || m_hiddenEventsItems.Any((IMapObjectView i) => i.UniqueId == view.UniqueId))
        {
            if (force)
            {
                m_currentlyMonitoring.TryRemove(view.UniqueId, out _);
            }
            else
            {
                return;
            }
        }

        // A selected view that already shows a notification or alarm is left unchanged.
        if (m_currentlySelected.Contains(view) && (HasNotification(view) || HasAlarmNotification(view)))
        {
            return;
        }

        // If the view's layer exists but is not visible, the view's notification is hidden and no
        // bubble is assigned.
        if (LayerManager.GetLayer(view.LayerId) != null && LayerManager.GetLayer(view.LayerId).Visibility != LayerVisibility.Visible)
        {
            view.HideNotification();
            return;
        }

        NotificationBubbleHost notificationBubbleHost = m_bubbleManager.AssignNotificationBubble(view, m_viewboxContainer);
        // When the fields cannot be attached as a notification, the view is added to the
        // selection. The fields are then built into tile content and shown through DisplayTile
        // with the same force flag. Nothing is shown if the builder service is missing or the
        // build returns null.
        if (notificationBubbleHost != null && !notificationBubbleHost.Attach(view, fields, this))
        {
            m_currentlySelected.Add(view);
            ITileContentBuilderService tileContentBuilderService = m_workspace.Services.Get<ITileContentBuilderService>();
            if (tileContentBuilderService == null)
            {
                return;
            }

            ITileContentGroup tileContentGroup = tileContentBuilderService.Build(fields);
            if (tileContentGroup != null)
            {
                DisplayTile(view, tileContentGroup, force);
            }
        }
    }

    public void HideTile(IMapObjectView view, bool shouldKeepBubblesOpen = false)
    {
        if (view != null)
        {
            // The detach uses m_previousMapId, while DetachAll uses m_mapId.
            m_bubbleManager.DetachTile(view, m_previousMapId, shouldKeepBubblesOpen);
            HideTileUpdateContent(view);
        }
    }

    public void HideNotification(IMapObjectView view)
    {
        if (view != null)
        {
            m_bubbleManager.DetachNotification(view);
        }
    }

    /// <summary>
    /// Detaches every bubble for the current map id, forgets all open tiles and clears
    /// DisplayedTileState.
    /// </summary>
    public void DetachAll()
    {
        if (m_bubbleManager != null)
        {
            m_bubbleManager.DetachAll(m_mapId);
        }

        m_currentlyMonitoring.Clear();
        this.DisplayedTileState = null;
    }

    public void DetachAllAlarms()
    {
        // Only views with an alarm notification are affected. Their notifications are hidden, and
        // tiles are left open.
        foreach (IMapObjectView view in GetViews())
        {
            if (HasAlarmNotification(view))
            {
                HideNotification(view);
            }
        }
    }

    public void ClearSelection()
    {
        // SelectedItems is replaced only when it already exists. m_currentlySelected is cleared
        // without taking a lock.
        if (SelectedItems != null)
        {
            SelectedItems = new List<Guid>();
        }

        if (m_currentlySelected != null)
        {
            m_currentlySelected.Clear();
        }
    }

    public Point? CoordinateToPixel(Coordinate coor)
    {
        return m_geographicMapCanvas.MapEngine.CoordinateToPixel(coor);
    }

    public Coordinate PixelToCoordinate(Point pt)
    {
        return m_geographicMapCanvas.MapEngine.PixelToCoordinate(pt);
    }

    public void CloseCurrentMap()
    {
        m_currentlyDisplayingNameNotifications.Clear();
        if (m_geographicMapCanvas != null)
        {
            m_geographicMapCanvas.Close();
        }

        // m_staticMapObjects is also locked in Add, so clearing it here takes the same lock.
        lock (m_staticMapObjects)
        {
            m_staticMapObjects.Clear();
        }

        m_mapObjects.Clear();
        // The Reset event is raised after the object list is emptied, so handlers see an empty
        // map.
        this.MapObjectsChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        // Views that implement IDisposable are disposed before the dictionary is cleared.
        foreach (IMapObjectView value in m_views.Values)
        {
            if (value is IDisposable disposable)
            {
                disposable.Dispose();
            }
        }

        m_views.Clear();
        m_blockingViews.Clear();
        m_walls = null;
        lock (m_currentlySelected)
        {
            m_currentlySelected.Clear();
        }

        if (SelectedItems != null)
        {
            SelectedItems = new List<Guid>();
        }

        if (m_lastUpdates != null)
        {
            m_lastUpdates.Clear();
        }

        if (m_bubbleManager != null)
        {
            // The bubbles are detached for m_previousMapId.
            m_bubbleManager.DetachAll(m_previousMapId);
        }

        if (m_mapMonitoring != null)
        {
            m_mapMonitoring.ClearEntityMonitorFilter();
        }

        // The open tiles, hidden-event entries and displayed tile state are reset last, and
        // smart-click mode is turned off.
        m_currentlyMonitoring.Clear();
        m_hiddenEventsItems.Clear();
        this.DisplayedTileState = null;
        SmartClickToggleEnabled = false;
    }

    public async Task Add(IMapObject mapObject)
    {
        await Add(new List<IMapObject> { mapObject });
    }

    /// <summary>
    /// A null list throws. After filtering, an empty or null result returns without changing
    /// anything.
    /// </summary>
    public async Task Add(IList<IMapObject> mapObjects)
    {
        if (mapObjects == null)
        {
            throw new ArgumentNullException();
        }

        IList<IMapObject> filteredMapObjects = FilterMapObjects(mapObjects);
        if (filteredMapObjects == null || !filteredMapObjects.Any())
        {
            return;
        }

        lock (m_staticMapObjects)
        {
            m_staticMapObjects.AddRange(filteredMapObjects);
        }

        // Every filtered object is recorded, but only those returned by GetMapObjectsInView go to
        // the optimizer.
        AddMapObjectsToList(filteredMapObjects);
        List<IMapObject> mapObjectsInView = GetMapObjectsInView(filteredMapObjects);
        // This flag is true when any object in view can be clustered, and it decides the follow-up
        // after the optimizer finishes.
        bool needsRefresh = mapObjectsInView.Exists((IMapObject item) => item.IsClusterable);
        try
        {
            // The optimizer receives the view-creation, clustering and showing steps as callbacks,
            // along with whether the current zoom is at the cluster limit.
            await m_mapItemsDisplayOptimizer.AddAndClusterizeItemsAsync(mapObjectsInView, CreateViews, Clusterize, ShowViews, false, IsMaxZoomLevelToCluster());
        }
        catch
        {
            throw;
        }

        // With no clusterable objects, only the alarm notifications are updated. Otherwise an
        // invalidation after m_invalidateClusteredItemsDelay is queued on the dispatcher and is
        // not awaited.
        if (!needsRefresh)
        {
            m_mapMonitoring?.UpdateAlarmsNotifications();
        }
        else
        {
            Dispatcher.BeginInvoke((Action)delegate
            {
                InvalidateMapObjects(m_invalidateClusteredItemsDelay);
            }).Task.FireAndForget();
        }
    }

    public void Add(Visual visual, Guid layerId)
    {
        // The visual is added only when the layers manager is a MapLayerManager. Otherwise it is
        // ignored.
        if (m_geographicMapCanvas.LayersManager is MapLayerManager mapLayerManager)
        {
            mapLayerManager.AddObject(visual, layerId);
        }
    }

    public void Remove(IMapObject mapObject)
    {
        // Wraps the single object in a list and uses the list overload.
        Remove(new List<IMapObject> { mapObject });
    }
}
