/*
 * Removes map objects and views from the host, manages which layers are displayed, and moves the
 * map's view area onto entities or views. Remove and RemoveAllViews clear views from the canvas,
 * the view dictionary and the blocking list, and Remove also raises MapObjectsChanged and updates
 * the entity monitor filter. ZoomOnEntity looks for a loaded view of the entity: with none, it
 * zooms straight to the stored map object's coordinates, and otherwise it shows the view's layer
 * and calls ZoomOnView. ZoomOnView runs on the dispatcher, fits a padded rectangle around the
 * item, selects it and can build and show a tile. RequestedEntity carries a pending request
 * between these methods and FindAndSelectEntity; ZoomOnView applies it and clears it.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Lantedor.Geometry;
using Lantedor.Mapping.Controls;
using Lantedor.Mapping.Interface;
using Lantedor.Mapping.Interface.Layers;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Platform.Maps.Items;
using Lantedor.Platform.Maps.Layers.Visual;
using Lantedor.Sentinel.Common.Interfaces.Services;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.Fields;
using Lantedor.Synergis.Common.Interfaces.Services;
using Lantedor.Synergis.Common.Interfaces.Tiles;
using Lantedor.Threading.Tasks;
using Lantedor.Workspace;
using IMapObject = Lantedor.Platform.Interfaces.Maps.IMapObject;
using IMapObjectView = Lantedor.Platform.Interfaces.Maps.IMapObjectView;
using EntityMapObject = Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IMapObject;

namespace Lantedor.Platform.Maps.Controls
{
    public partial class MapHost : UserControl, IMapHost, IMapObjectsReference
    {
        /// <summary>
        /// Remove map objects from the host while avoiding expensive updates for every object.
        /// </summary>
        public void Remove(IList<IMapObject> mapObjects)
        {
            // Views are gathered while the lock is held, but detaching them and updating the
            // monitor filter happen after it is released.
            List<IMapObjectView> removedViews = new List<IMapObjectView>();
            // Set for any input object that is an IIdentityItem, even one that had no view.
            bool identityItemRemoved = false;
            // All dictionary, canvas and event work for the batch happens while holding the lock
            // on m_staticMapObjects.
            lock (m_staticMapObjects)
            {
                List<IMapObject> removedMapObjects = new List<IMapObject>();
                foreach (IMapObject mapObject in mapObjects)
                {
                    Guid guid = mapObject.Guid;
                    if (mapObject is IIdentityItem)
                    {
                        identityItemRemoved = true;
                    }
                    // A key can map to a null view; the entry is still dropped from m_views below.
                    if (m_views.TryGetValue(guid, out var view))
                    {
                        if (view != null)
                        {
                            removedViews.Add(view);
                            m_geographicMapCanvas.Remove(view);
                            // The view is disposed only after it has been taken off the canvas.
                            if (view is IDisposable disposable)
                            {
                                disposable.Dispose();
                            }
                            if (view is IFieldOfViewBlockingItem item && m_blockingViews.Contains(item))
                            {
                                m_blockingViews.Remove(item);
                            }
                        }
                        m_views.TryRemove(guid, out _);
                    }
                    // Removed from the static list whether or not a view existed for it.
                    m_staticMapObjects.Remove(mapObject);
                    // Only objects actually found in m_mapObjects are reported, so an object
                    // listed twice in the input is reported once.
                    if (m_mapObjects.ContainsKey(mapObject.Guid))
                    {
                        m_mapObjects.TryRemove(mapObject.Guid, out _);
                        removedMapObjects.Add(mapObject);
                    }
                }
                // When DelayClusteringOnAdd is true, invalidation is skipped here.
                if (!DelayClusteringOnAdd)
                {
                    InvalidateMapObjects();
                }
                // No event is raised when nothing was found, for example for an empty input list.
                if (removedMapObjects.Count > 0)
                {
                    this.MapObjectsChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, removedMapObjects));
                }
            }
            DetachViews(removedViews);
            // The filter update runs only when an identity item or at least one view went away.
            if (identityItemRemoved || removedViews.Count > 0)
            {
                // The ids passed are the EntityId of each identity view and the Link of each
                // linked item inside a removed cluster. Example: an identity view with EntityId A
                // plus a cluster holding one item linked to B and one unlinked item gives [A, B].
                UpdateEntityMonitorFilter(identityItemRemoved, (from i in removedViews.Select(delegate (IMapObjectView i)
                {
                    if (i is IIdentityItem identityItem)
                    {
                        return new List<Guid> { identityItem.EntityId };
                    }
                    if (i is Cluster cluster)
                    {
                        IEnumerable<IMapObject> clusterItems = cluster.Items;
                        // A cluster whose Items is null yields null, which the following Where
                        // drops.
                        return clusterItems?.Where((IMapObject j) => j.Link.HasValue).Select((IMapObject j) => j.Link.Value).ToList();
                    }
                    return null;
                }).Where((List<Guid> i) => i != null)
                    from j in i
                    select j).ToList());
            }
            // Runs on every call, even when nothing was removed.
            RefreshDisplayedContent();
        }

        /// <summary>
        /// Remove all map views from the host.
        /// </summary>
        public void RemoveAllViews()
        {
            // The values are copied first so the canvas gets a list that stays intact after the
            // dictionary is cleared.
            List<Lantedor.Mapping.Interface.IMapObjectView> views = new List<Lantedor.Mapping.Interface.IMapObjectView>(m_views.Values);
            m_geographicMapCanvas.Remove(views);
            m_views.Clear();
            m_blockingViews.Clear();
            m_walls = null;
            m_bubbleManager.DetachAll(Guid.Empty);
            m_currentlyMonitoring.Clear();
            // Only view-side state is reset; m_mapObjects and m_staticMapObjects are not touched.
            DisplayedTileState = null;
        }

        /// <summary>
        /// Show the advanced settings dialog.
        /// </summary>
        public void ShowAdvancedSettingsDialog()
        {
            m_geographicMapCanvas.ShowAdvancedSettingsDialog();
        }

        /// <summary>
        /// Show the select layers dialog.
        /// </summary>
        public void ShowSelectLayersDialog()
        {
            m_geographicMapCanvas.ShowSelectLayersDialog(this);
            // After the dialog call returns, the query runs again and notifications are hidden on
            // views whose layer is no longer displayed.
            Query();
            List<Guid> activeLayers = GetActiveLayers();
            foreach (IMapObjectView view in GetViews())
            {
                // Only views that currently show a notification or an alarm notification are
                // hidden.
                if (!activeLayers.Contains(view.LayerId) && (HasNotification(view) || HasAlarmNotification(view)))
                {
                    HideNotification(view);
                }
            }
            RefreshBubblesAndAlarms();
        }

        /// <summary>
        /// Show or apply an existing view.
        /// </summary>
        private void ShowViews(IMapObjectView view, IMapObject mapObject)
        {
            // Tile content is shown only when the map object has fields.
            FieldsCollection fields = mapObject.Fields;
            if (fields != null)
            {
                DisplayNotificationTileContent(view, fields, false);
            }
        }

        /// <summary>
        /// Get the active layers.
        /// </summary>
        public List<Guid> GetActiveLayers()
        {
            if (m_geographicMapCanvas != null)
            {
                // Only MapVisualsLayer instances count; other layer types are left out.
                return (from l in m_geographicMapCanvas.LayersManager.Layers.OfType<MapVisualsLayer>()
                        where l.IsDisplayed
                        select l.Id).ToList();
            }
            // Without a canvas the result is an empty list.
            return new List<Guid>();
        }

        /// <summary>
        /// Configure the active layers.
        /// </summary>
        public void SetActiveLayers(List<Guid> activeLayers)
        {
            if (m_geographicMapCanvas != null)
            {
                // A non-empty list only turns the listed layers on; it never turns others off. Ids
                // with no layer, or whose layer is not a MapVisualsLayer, are skipped.
                if (activeLayers.Any())
                {
                    {
                        foreach (Guid activeLayer in activeLayers)
                        {
                            IMapLayer layer = m_geographicMapCanvas.LayersManager.GetLayer(activeLayer);
                            if (layer != null && layer is MapVisualsLayer mapVisualsLayer)
                            {
                                mapVisualsLayer.IsDisplayed = true;
                            }
                        }
                        return;
                    }
                }
                // An empty list starts a restore that is not awaited, so this method returns
                // before the restore finishes.
                TaskEx.FireAndForget(m_geographicMapCanvas.RestoreLayersAsync());
            }
        }

        /// <summary>
        /// Configure the active layers.
        /// </summary>
        public void SetActiveLayers(List<LayerSerializationData> allLayers)
        {
            if (m_geographicMapCanvas == null)
            {
                return;
            }
            // Only entries flagged as displayed in the serialized data are taken.
            List<Guid> displayedLayers = allLayers.Where((LayerSerializationData layer) => layer.IsDisplayed).Select((LayerSerializationData layer) => layer.Id).ToList();
            if (displayedLayers.Any())
            {
                // KML layers on the canvas that are missing from the serialized data are appended
                // as displayed. Example: data {L1 displayed, K1 hidden} and canvas KML layers K1,
                // K2 give [L1, K2]; K1 keeps its saved state because it appears in the data.
                try
                {
                    using List<Guid>.Enumerator enumerator = m_geographicMapCanvas.LayersManager.Layers.OfType<KmlLayer>().Select((KmlLayer layer) => layer.Id).ToList()
                        .GetEnumerator();
                    while (enumerator.MoveNext())
                    {
                        Guid currentKmlLayer = enumerator.Current;
                        if (!allLayers.Any((LayerSerializationData l) => l.Id.Equals(currentKmlLayer)))
                        {
                            displayedLayers.Add(currentKmlLayer);
                        }
                    }
                }
                catch (Exception)
                {
                }
                // Any exception during the KML scan is caught, and the ids gathered up to that
                // point are still applied.
                SetActiveLayers(displayedLayers);
            }
            else
            {
                // With no displayed layer in the data, layers are restored asynchronously instead.
                TaskEx.FireAndForget(m_geographicMapCanvas.RestoreLayersAsync());
            }
        }

        /// <summary>
        /// Zooms onto an entity, doing nothing while the map engine locks the display or when the
        /// context has no entity id.
        /// </summary>
        public void ZoomOnEntity(RequestedEntityContext context)
        {
            if (MapEngine != null && MapEngine.LockDisplay)
            {
                return;
            }
            Guid entityId = context.EntityGuid;
            FieldsCollection fields = context.Fields;
            EntityMapObject requestedObject = context.MapObject;
            if (entityId != Guid.Empty)
            {
                // When the context carries a map object, the view is matched by its Id; otherwise
                // it is the first view whose map object links to the entity.
                IMapObjectView mapObjectView = ((requestedObject != null) ? GetViews().FirstOrDefault((IMapObjectView v) => v.Id == requestedObject.Guid) : GetViews().FirstOrDefault((IMapObjectView v) => v.MapObject != null && v.MapObject.Link == entityId));
                if (mapObjectView == null)
                {
                    // With no loaded view, the map's stored objects supply the coordinates.
                    IBOMap map = GetMap(m_mapId);
                    if (map != null)
                    {
                        EntityMapObject mapObject = requestedObject ?? map.MapObjects.FirstOrDefault((EntityMapObject f) => f.Link == entityId);
                        if (mapObject != null)
                        {
                            // RequestedEntity is kept so that a later ZoomOnView can apply the
                            // selection; here it is cleared only in the LockZoom branch.
                            RequestedEntity = context;
                            base.Dispatcher.BeginInvoke(new Action(delegate
                            {
                                // LockZoom keeps the current view area size and recentres it on
                                // the object; otherwise the area is a zero-size rectangle, e.g.
                                // latitude 45 and longitude -73 give (45, -73, 45, -73).
                                if (LockZoom)
                                {
                                    RequestedEntity = null;
                                    ViewArea = GetRectCenteredOnCoords(new Coordinate(mapObject.Latitude, mapObject.Longitude), m_geographicMapCanvas.ViewArea);
                                }
                                else
                                {
                                    ViewArea = new LatLngRectangle(mapObject.Latitude, mapObject.Longitude, mapObject.Latitude, mapObject.Longitude);
                                }
                            }));
                        }
                    }
                }
                else
                {
                    // The selection is added asynchronously on the dispatcher, so it lands after
                    // this method returns.
                    base.Dispatcher.BeginInvoke(new Action(delegate
                    {
                        SelectedItems.Add(entityId);
                    }));
                    Guid layerId = mapObjectView.LayerId;
                    // The view's layer is shown and marked displayed before zooming so the item is
                    // visible.
                    if (layerId != Guid.Empty && LayerManager != null)
                    {
                        LayerManager.ShowLayer(layerId);
                        if (LayerManager.GetLayer(layerId) is MapVisualsLayer mapVisualsLayer)
                        {
                            mapVisualsLayer.IsDisplayed = true;
                        }
                    }
                    ZoomOnView(mapObjectView, fields);
                }
            }
        }

        /// <summary>
        /// Show the map view identified by the given Id.
        /// </summary>
        public void ZoomOnView(Guid viewId)
        {
            // An empty id or an unknown view does nothing; a found view is zoomed without a tile
            // and without fields.
            if (viewId != Guid.Empty)
            {
                IMapObjectView view = GetView(viewId);
                if (view != null)
                {
                    ZoomOnView(view, fields: null, displayTile: false);
                }
            }
        }

        /// <summary>
        /// Show a view instance on the map.
        /// </summary>
        /// <param name="view">The view instance.</param>
        /// <param name="fields">Field associated to the view, used to calculate the ttile oposition.</param>
        public void ZoomOnView(IMapObjectView view, FieldsCollection fields)
        {
            // Passes displayTile as true, so a tile may be built for the view.
            ZoomOnView(view, fields, displayTile: true);
        }

        /// <summary>
        /// The zoom on the view.
        /// </summary>
        /// <param name="view">The view instance.</param>
        /// <param name="fields">The field attached to the view.</param>
        /// <param name="displayTile">True if we need to display it, otherwise false.</param>
        public void ZoomOnView(IMapObjectView view, FieldsCollection fields, bool displayTile)
        {
            // The whole body is deferred to the dispatcher, so LockDisplay and RequestedEntity are
            // read when it runs, not when it is called.
            base.Dispatcher.BeginInvoke(new Action(delegate
            {
                if (MapEngine == null || !MapEngine.LockDisplay)
                {
                    IBOMap map = GetMap(MapId);
                    if (map != null)
                    {
                        // With a pending request, SelectedItems is narrowed to the requested
                        // entity and m_currentlySelected to views of the same map object before
                        // the view is marked selected.
                        if (RequestedEntity != null)
                        {
                            if (SelectedItems != null)
                            {
                                SelectedItems.RemoveAll((Guid t) => t != RequestedEntity.EntityGuid);
                            }
                            if (m_currentlySelected != null)
                            {
                                m_currentlySelected.RemoveAll((IMapObjectView x) => x.MapObject.Guid != view.MapObject.Guid);
                            }
                            if (view != null)
                            {
                                view.IsSelected = true;
                                m_currentlySelected.Add(view);
                                // A view not yet attached to an engine is initialized before its
                                // content is shown.
                                if (view.MapEngine == null)
                                {
                                    view.Initialize(m_workspace, this);
                                }
                                (view as IContentSupport)?.ShowContent();
                            }
                        }
                        // MapItem views get a fitted rectangle; any other view gets a fixed zoom
                        // level and is centred on its location.
                        if (view is MapItem item)
                        {
                            double north = item.Latitude;
                            double south = item.Latitude;
                            double west = item.Longitude;
                            double east = item.Longitude;
                            LatLngRectangle viewArea;
                            // With LockZoom, the current area size is kept and only recentred on
                            // the item.
                            if (!LockZoom)
                            {
                                // Shapes use the bounding box of their points, with Y as latitude
                                // and X as longitude; null or empty points leave a single point at
                                // the item's location.
                                if (view is ShapeItem || view is ShapedEntityItem)
                                {
                                    List<Point> points = ((!(view is ShapeItem shapeItem)) ? (view as ShapedEntityItem).Points : shapeItem.Points);
                                    if (points != null && points.Any())
                                    {
                                        north = points.Select((Point p) => p.Y).Max();
                                        south = points.Select((Point p) => p.Y).Min();
                                        west = points.Select((Point p) => p.X).Min();
                                        east = points.Select((Point p) => p.X).Max();
                                    }
                                }
                                else
                                {
                                    // Other items use RelativeHeight and RelativeWidth as extents
                                    // centred on the item; a NaN value leaves that axis at a
                                    // single coordinate.
                                    double relativeHeight = item.RelativeHeight;
                                    if (!double.IsNaN(relativeHeight))
                                    {
                                        north = item.Latitude + relativeHeight / 2.0;
                                        south = item.Latitude - relativeHeight / 2.0;
                                    }
                                    double relativeWidth = item.RelativeWidth;
                                    if (!double.IsNaN(relativeWidth))
                                    {
                                        west = item.Longitude - relativeWidth / 2.0;
                                        east = item.Longitude + relativeWidth / 2.0;
                                    }
                                }
                                // Example: a width of 0.02 with a ratio of 0.1 moves each side by
                                // 0.002, giving 0.024 in all. A zero-size item gets no padding and
                                // stays a point.
                                double width = east - west;
                                // Height is measured north minus south, so it is positive when the
                                // top edge lies north of the bottom one; the padding steps below
                                // rely on that sign.
                                double height = north - south;
                                west -= width * m_viewAreaZoomRatio;
                                east += width * m_viewAreaZoomRatio;
                                // Because the height is positive, adding to the north edge and
                                // subtracting from the south edge push both edges outward.
                                north += height * m_viewAreaZoomRatio;
                                south -= height * m_viewAreaZoomRatio;
                                // Arguments are passed in north, west, south, east order.
                                viewArea = new LatLngRectangle(north, west, south, east);
                            }
                            else
                            {
                                viewArea = GetRectCenteredOnCoords(new Coordinate(item.Latitude, item.Longitude), m_geographicMapCanvas.ViewArea);
                            }
                            if (m_geographicMapCanvas != null)
                            {
                                m_geographicMapCanvas.ViewArea = viewArea;
                            }
                            // The centre offset is adjusted after the view area is set.
                            AdjustCenterOffset();
                        }
                        else
                        {
                            if (map.ProviderId == new Guid("{aef66392-87a1-4f8b-a281-ab12691fb8ee}"))
                            {
                                m_geographicMapCanvas.ZoomLevel = 1.4280498027801514;
                            }
                            else
                            {
                                // A map with a provider id zooms to MaxZoom minus 5, e.g. 20 gives
                                // 15; an empty provider id uses MaxZoom itself.
                                m_geographicMapCanvas.ZoomLevel = ((map.ProviderId != Guid.Empty) ? (map.MaxZoom - 5) : map.MaxZoom);
                            }
                            Center = new Coordinate(view.Location.Latitude, view.Location.Longitude);
                            AdjustCenterOffset();
                        }
                        IEventService iEventService = m_workspace.Services.Get<IEventService>();
                        if (fields != null && iEventService != null && view != null)
                        {
                            // A tile is considered when the fields carry an alarm Guid or the
                            // event service accepts them for a tile.
                            Guid alarmGuid = fields.GetValueOrDefault<Guid>("AlarmGuid");
                            if (alarmGuid != Guid.Empty || iEventService.CanBeDisplayedInTile(fields))
                            {
                                // The view is selected only if no view already selected has a
                                // UniqueId equal to its Id.
                                if (m_currentlySelected.Find((IMapObjectView x) => x.UniqueId == view.Id) == null)
                                {
                                    SelectItem(view, true);
                                }
                                if (displayTile)
                                {
                                    ITileContentBuilderService iTileContentBuilderService = m_workspace.Services.Get<ITileContentBuilderService>();
                                    if (iTileContentBuilderService != null)
                                    {
                                        // When both keys are present, CameraGuid is removed from
                                        // the caller's own fields collection before the tile is
                                        // built.
                                        if (fields.Contains("EventTimestamp") && fields.Contains("CameraGuid"))
                                        {
                                            fields.Remove("CameraGuid");
                                        }
                                        ITileContentGroup tileContentGroup = iTileContentBuilderService.Build(fields);
                                        if (tileContentGroup != null)
                                        {
                                            DisplayTile(view, tileContentGroup, true);
                                            // For non-alarm fields, the first video content that
                                            // is not file content is moved to the event's
                                            // timestamp.
                                            if (alarmGuid == Guid.Empty)
                                            {
                                                if (tileContentGroup.Contents?.FirstOrDefault((ITileContent c) => c is IVideoContent && !(c is IVideoFileContent)) is IVideoContent videoContent && fields.Contains("EventTimestamp"))
                                                {
                                                    // The stored value is cast directly to DateTime.
                                                    videoContent.ApplyPlayback((DateTime)fields["EventTimestamp"]);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else if (view != null)
                        {
                            // Without usable fields, the view is selected and its content shown if
                            // it is not already selected.
                            if (m_currentlySelected.Find((IMapObjectView x) => x.UniqueId == view.Id) == null)
                            {
                                SelectItem(view, true);
                                (view as IContentSupport)?.ShowContent();
                            }
                            // A tile is built here only for identity items and only when
                            // displayTile is true.
                            if (view is IIdentityItem & displayTile)
                            {
                                // Alarm views and alarm shapes go through the alarm helper instead
                                // of a tile.
                                if (view is Alarm || (view is ShapeItem && ((ShapeItem)view).IsAlarmShape))
                                {
                                    AlarmSupportHelper.HandleAlarmSingleClick(view as MapItem, m_workspace, (view as IIdentityItem).EntityId, (view as IAlarmSupport).AlarmState, -1);
                                }
                                else
                                {
                                    ITileContentBuilderService iTileContentBuilderService2 = m_workspace.Services.Get<ITileContentBuilderService>();
                                    if (iTileContentBuilderService2 != null)
                                    {
                                        // The tile is built from the entity id, not from fields.
                                        ITileContentGroup tileContentGroup2 = iTileContentBuilderService2.Build((view as IIdentityItem).EntityId);
                                        if (tileContentGroup2 != null)
                                        {
                                            DisplayTile(view, tileContentGroup2, true);
                                        }
                                    }
                                }
                            }
                        }
                        if (view != null)
                        {
                            // The pending request is cleared only once a view has been handled.
                            RequestedEntity = null;
                        }
                    }
                }
            }));
        }

        /// <summary>
        /// Zoom in.
        /// </summary>
        public void ZoomIn()
        {
            // Zooming is delegated entirely to the canvas.
            m_geographicMapCanvas.ZoomIn();
        }

        /// <summary>
        /// Zoom out.
        /// </summary>
        public void ZoomOut()
        {
            m_geographicMapCanvas.ZoomOut();
        }

        /// <summary>
        /// Find an entity on the maps (of the entire system)
        /// </summary>
        /// <param name="context">The requested entity to find.</param>
        /// <param name="changeMapAutomatically">True to switch the current map, false to search on the current map only.</param>
        public void FindAndSelectEntity(RequestedEntityContext context, bool changeMapAutomatically)
        {
            Guid entityId = context.EntityGuid;
            // Does nothing unless the proxy, its entity manager and the map service exist and the
            // entity can be loaded.
            if (m_proxy?.EntityManager != null && m_mapService != null && m_proxy.EntityManager.GetEntity<IBOEntity>(entityId) != null)
            {
                // With changeMapAutomatically, the first area holding the entity is taken;
                // otherwise the area comes from SelectAreaFromEntity.
                IBOEntity area = (changeMapAutomatically ? m_mapService.GetAreasFromEntity(entityId).FirstOrDefault() : m_mapService.SelectAreaFromEntity(entityId));
                if (area != null)
                {
                    RequestedEntity = context;
                    // On the current map, a loaded view is selected at once and the request
                    // cleared; with no loaded view the request stays pending.
                    if (GetMap(MapId) is IBOMap iBOMap && iBOMap.EntityGuid == area.EntityGuid)
                    {
                        IMapObjectView mapObjectView = GetViews().FirstOrDefault((IMapObjectView v) => v.MapObject != null && v.MapObject.Link == entityId);
                        if (mapObjectView != null)
                        {
                            SelectItem(mapObjectView, true);
                            RequestedEntity = null;
                        }
                    }
                    else
                    {
                        // A different area switches MapId, and RequestedEntity stays set for the
                        // view to be handled once that map's views are available.
                        MapId = area.EntityGuid;
                    }
                }
            }
        }
    }
}
