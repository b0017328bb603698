/*
 * Runs the map host's query cycle and the helpers it feeds. Query cancels any running query by
 * issuing a fresh cancellation token, caches the view area, resolves the map id and asks the map
 * object builder service for objects. It records the new objects and hands the in-view ones to the
 * display optimizer together with callbacks such as CreateViews, which builds views and caches
 * them by id. Follow-up UI work is queued on the dispatcher without being awaited: zoom requests,
 * monitoring filter updates, bubbles, mode state and ViewChanged. Query sets m_ignoreEvents around
 * its own ViewArea assignment, and OnViewAreaChanged skips pushing ViewArea to the map control
 * while that flag is set. The remaining members zoom on alarms, install layers per map, restore a
 * previous view, raise drag and lock events, and turn lasso input into smart clicks.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Lantedor.Directory;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Platform.Maps.Common;
using Lantedor.Platform.Maps.Configuration;
using Lantedor.Platform.Maps.Items;
using Lantedor.Platform.Maps.Logic;
using Lantedor.Platform.Maps.Logic.Cluster;
using Lantedor.Platform.Maps.Logic.SmartClick;
using Lantedor.Platform.Maps.MapObjects;
using Lantedor.Platform.Monitoring;
using Lantedor.Mapping;
using Lantedor.Mapping.Interface;
using Lantedor.Mapping.Layers;
using Lantedor.Platform.Windows.Controls.Maps;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.Fields;
using Lantedor.Synergis.Common.Interfaces.Settings;
using Lantedor.Threading.Tasks;
using Lantedor.Workspace;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Windows.Controls;
using Coordinate = Lantedor.Geometry.Coordinate;
using IMapObject = Lantedor.Platform.Interfaces.Maps.IMapObject;
using IMapObjectView = Lantedor.Platform.Interfaces.Maps.IMapObjectView;
using SynergisComponents = Lantedor.Synergis.Common.Interfaces.Components.Components;

namespace Lantedor.Platform.Maps.Controls
{
    public partial class MapHost : UserControl, IMapHost, IMapInstance, IWorkspaceExtension, IDisposable, IMapOverlaySupport, IEventLauncherSynchronize, IMapObjectsReference
    {
        #region Public functions

        /// <summary>
        /// Queries the map objects of the current view and displays them
        /// </summary>
        private async void Query()
        {
            // Without the builder service or a canvas engine there is nothing to query, so the
            // method exits before touching any state, including the tick counter.
            var service = m_workspace?.Services.Get<IMapObjectBuilderService>();
            if ( service == null || m_geographicMapCanvas?.MapEngine == null )
            {
                return;
            }

            // Only an Esri engine waits for IsMapEngineReady; other engine types query even when
            // it is false.
            if ( !IsMapEngineReady && m_geographicMapCanvas.MapEngine is IEsriEngine )
            {
                return;
            }

            // hold the tick counter now, before we calculate stuff, this allows us to know if the view has 
            // changed since the last query
            m_lastInvalidateTick = Environment.TickCount;

            // The try/finally clears m_ignoreEvents even if GetViewArea throws, so
            // OnViewAreaChanged does not keep skipping its map control update afterwards.
            try
            {
                // Disable events while we update our local value.
                m_ignoreEvents = true;

                // Cache current view area
                ViewArea = m_geographicMapCanvas.MapEngine.GetViewArea( true );
            }
            finally
            {
                m_ignoreEvents = false;
            }

            // Cancel the running query, a new one is starting
            var token = CreateQueryCancellationToken();

            // Retrieve the Entity Guid contained by the MapId, this can be a Area-Link, Area-Select, Dynamic, or a regular Map.
            var mapId = await RetrieveMapIdAsync( MapId );

            // If disposed do not execute the rest of the query as objects might disappear causing a crash
            if ( m_disposed )
            {
                // This check comes after the await on RetrieveMapIdAsync, so a disposal during map
                // id resolution stops the query before the builder service is called.
                return;
            }

            // The context combines the resolved map id with the view area cached above and the
            // current scale factor; page and tile state are null when MapControlContext is absent,
            // and the last argument is a fixed false.
            var mapObjectBuilderContext = new MapObjectBuilderContext( mapId,
                                                                       ViewArea,
                                                                       ScaleFactor,
                                                                       this.MapControlContext?.Page,
                                                                       this.MapControlContext?.TileState,
                                                                       false );

            // The token belongs to this query only, so a later Query call cancels this one through
            // CreateQueryCancellationToken. On a null result or disposal none of the dispatcher
            // work queued below runs.
            var mapObjects = await service.QueryAsync( mapObjectBuilderContext, token );
            if ( m_disposed || mapObjects == null )
            {
                return;
            }

            // hasItems stays false unless the optimizer reports displayed items, including when
            // the optimizer throws, since that exception is caught and discarded below.
            var hasItems = false;

            UpdateMonitoring();

            // When the filter returns null, the display branch is skipped, but bubbles, mode
            // state, ViewChanged and the IsCalculatingItems reset are still queued below.
            var filtered = FilterMapObjects( mapObjects );
            if ( filtered != null )
            {
                // Prefetching and AddMapObjectsToList use every filtered object, while only the
                // subset returned by GetMapObjectsInView is passed to the optimizer.
                PrefetchAllMapEntities( filtered );

                var mapObjectsInView = GetMapObjectsInView( filtered );
                // Checked again before AddMapObjectsToList changes the m_mapObjects cache.
                if ( m_disposed )
                {
                    return;
                }

                try
                {
                    AddMapObjectsToList( filtered );
                    // The optimizer receives the in-view objects, the CreateViews, Clusterize and
                    // ShowViews callbacks, the clustering switch and the max-zoom clustering
                    // state. Its boolean result tells whether anything was displayed, and the
                    // shared token lets a newer query cancel it partway.
                    hasItems = await m_mapItemsDisplayOptimizer.AddAndClusterizeItemsAsync( mapObjectsInView,
                                                                                            CreateViews,
                                                                                            Clusterize,
                                                                                            ShowViews,
                                                                                            EnableClustering,
                                                                                            IsMaxZoomLevelToCluster(),
                                                                                            true,
                                                                                            token );
                }
                catch
                {
                }

                // This callback runs later on the dispatcher, so it checks m_disposed again,
                // because the control can be disposed between queueing and execution.
                Dispatcher.InvokeAsync( () =>
                {
                    // if disposed do not execute the query tasks as views might be already disposed
                    if ( m_disposed )
                    {
                        return;
                    }

                    // IsQuerying is true only for the duration of this callback, around the
                    // availability check, the monitoring update and the zoom requests.
                    IsQuerying = true;

                    // Check the availability of the controls on the view for current mapping service
                    CheckControlsAvailability( filtered );

                    // RequestMonitoringUpdate is a one-shot flag: it is cleared before the update,
                    // so one request causes one filter update.
                    if ( RequestMonitoringUpdate )
                    {
                        RequestMonitoringUpdate = false;
                        UpdateEntityMonitorFilter();
                    }

                    //Zooms to the requested area when the map gets localized.
                    if ( MapEngine != null && MapEngine.IsMapLoaded )
                    {
                        // A pending RequestedEntity takes priority; RequestedMapCenter is handled
                        // only when no entity is requested.
                        if ( RequestedEntity != null )
                        {
                            var entityId = RequestedEntity.EntityGuid;
                            // With a locked display the view is selected instead of zoomed on. If
                            // no view links to the entity yet, RequestedEntity stays set and is
                            // tried again on the next query.
                            if ( MapEngine.LockDisplay )
                            {
                                var view = GetViews().FirstOrDefault( v => v.MapObject?.Link == entityId );
                                if ( view != null )
                                {
                                    SelectItem( view, true );
                                    // We have found the view, we can reset the value.
                                    RequestedEntity = null;
                                }
                            }
                            else
                            {
                                // On this path RequestedEntity is not cleared after ZoomOnEntity.
                                ZoomOnEntity( RequestedEntity );
                            }
                        }
                        else if ( RequestedMapCenter != Coordinate.Empty )
                        {
                            // The requested center is used once: it is reset to Coordinate.Empty
                            // right after zooming.
                            ZoomOnLocation( RequestedMapCenter );
                            RequestedMapCenter = Coordinate.Empty;
                        }
                    }

                    // We are no longer in querying state.
                    IsQuerying = false;
                } ).Task.FireAndForget();
            }

            // Refresh the bubbles and the alarms.
            Dispatcher.InvokeAsync( RefreshBubblesAndAlarms ).Task.FireAndForget();

            // Put the state of the mode to default.
            Dispatcher.InvokeAsync( UpdateModeState ).Task.FireAndForget();

            // Make sure it is executed after view refresh and sent to view.
            Dispatcher.InvokeAsync(
                () =>
                {
                    // ViewChanged is raised with m_ignoreEvents set, so view-area changes made by
                    // handlers are not pushed to the map control by OnViewAreaChanged.
                    try
                    {
                        m_ignoreEvents = true;
                        ViewChanged?.Invoke(this, EventArgs.Empty);
                    }
                    finally
                    {
                        m_ignoreEvents = false;
                    }
                } ).Task.FireAndForget();

            // This reset covers queries where nothing was displayed and mirrors the one at the end
            // of CreateViews.
            if ( !hasItems )
            {
                // reset status to false if there is nothing to display
                Dispatcher.InvokeAsync( () =>
                {
                    // When a newer query has cancelled this token, the reset is skipped so that
                    // query's in-progress state is not cleared.
                    if ( !token.IsCancellationRequested )
                    {
                        IsCalculatingItems = false;
                    }
                } ).Task.FireAndForget();
            }
        }

        /// <summary>
        /// Zooms on the alarm or on one of its related entities, changing the displayed map when needed
        /// </summary>
        /// <param name="alarm">The alarm to zoom on.</param>
        /// <param name="fields">The fields of the alarm.</param>
        /// <param name="changeMapAutomatically">By default we change the map automatically. Set to false if you want to select a map </param>
        private void FindAndZoomOnAlarm(IBOAlarm alarm, FieldsCollection fields, bool changeMapAutomatically)
        {
            // A null alarm does nothing.
            if (alarm != null)
            {
                var hasMap = false;
                var map = GetMap(MapId);

                // The alarm's own guid is always the first candidate, so it wins over its source
                // and attached entities in the searches below.
                var entitiesGuids = new List<Guid>() { alarm.EntityGuid};

                // Source and attached entities are added only when the alarm is among the
                // monitoring's active alarms, matched by UniqueId; otherwise only the alarm guid
                // is searched.
                if ( m_mapMonitoring != null && m_mapMonitoring.ActiveAlarms.Any(x => x.UniqueId.Equals( alarm.EntityGuid ) ))
                {

                    if( fields != null )
                    {
                        // Guid.Empty from the "AlarmSourceGuid" field is treated as no source and
                        // is not added.
                        var alarmSourceGuid = fields.GetValueOrDefault<Guid>( "AlarmSourceGuid" );
                        if( alarmSourceGuid != Guid.Empty )
                        {
                            entitiesGuids.Add(alarmSourceGuid);
                        }
                    }

                    entitiesGuids.AddRange(alarm.AttachedEntities);
                }

                // First pass: if the current map holds an object linked to any candidate, taken in
                // list order, it zooms there without changing maps. For example, if only the
                // alarm's source is on the map, ZoomOnEntity receives the source guid.
                if (map != null)
                {
                    foreach (var attachedEntity in entitiesGuids)
                    {
                        if (map.MapObjects.FirstOrDefault(f => f.Link == attachedEntity) != null)
                        {
                            ZoomOnEntity(new RequestedEntityContext(attachedEntity,fields));
                            hasMap = true;
                            break;
                        }
                    }
                }

                // No candidate is on the current map, so any open entity selection popup is closed
                // before another map is chosen.
                if (!hasMap)
                {
                    if (m_mapService.IsEntitySelectionPopupOpen)
                    {
                        m_mapService.CloseEntitySelectionPopup();
                    }

                    // With automatic change the first area returned for the candidates is used;
                    // otherwise the choice goes through SelectAreaFromEntities. A null result from
                    // either leaves everything unchanged.
                    var selectedMap = changeMapAutomatically ? m_mapService.GetAreasFromEntities(entitiesGuids)?.FirstOrDefault() : m_mapService.SelectAreaFromEntities(entitiesGuids);
                    if (selectedMap != null)
                    {
                        Guid entityGuid = Guid.Empty;

                        // Picks the first candidate whose available areas include the selected
                        // map; if none matches, entityGuid remains Guid.Empty and is requested as
                        // is.
                        foreach (var entityGuidLink in entitiesGuids)
                        {
                            var availableMaps = m_mapService.GetAreasFromEntity(entityGuidLink);

                            if (availableMaps.Any())
                            {
                                if (availableMaps.FirstOrDefault(a => a.EntityGuid.Equals(selectedMap.EntityGuid)) != null)
                                {
                                    entityGuid = entityGuidLink;
                                    break;
                                }
                            }
                        }

                        // Stored as RequestedEntity so that Query's dispatcher callback can still
                        // handle it if the map has to change first.
                        RequestedEntity = new RequestedEntityContext( entityGuid,fields);

                        // If the selected map is already shown, the zoom happens now; otherwise
                        // only the MapId change is posted, and the zoom is left to the pending
                        // RequestedEntity.
                        if (MapId == selectedMap.EntityGuid)
                        {
                            ZoomOnEntity(RequestedEntity);
                        }
                        else
                        {
                            Dispatcher.BeginInvoke((Action)(() =>
                            {
                                MapId = selectedMap.EntityGuid;
                            }));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Cancels and disposes the previous source so a running query sees cancellation; only one
        /// source is held at a time, and each call returns a token from a new source.
        /// </summary>
        private CancellationToken CreateQueryCancellationToken()
        {
            if ( m_queryCancellationTokenSource != null )
            {
                m_queryCancellationTokenSource.Cancel();
                m_queryCancellationTokenSource.Dispose();
                m_queryCancellationTokenSource = null;
            }

            // Create cancellation token for the running task
            m_queryCancellationTokenSource = new CancellationTokenSource();
            return m_queryCancellationTokenSource.Token;
        }
        #region Events

        /// <summary>
        /// Invokes the <see cref="BeginDrag"/> event
        /// </summary>
        /// <returns></returns>
        private bool OnBeginDrag()
        {
            // Returns false when there are no subscribers. All handlers share one CancelEventArgs,
            // so the final value of Cancel decides.
            bool cancel = false;

            if (BeginDrag != null)
            {
                CancelEventArgs e = new CancelEventArgs();
                BeginDrag(this, e);
                cancel = e.Cancel;
            }

            return cancel;
        }

        /// <summary>
        /// Invokes the <see cref="EndDrag"/> event
        /// </summary>
        private void OnEndDrag()
        {
            if (EndDrag != null)
            {
                EndDrag(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Enables or disables smart click mode based on the SmartClickToggleEnabled value
        /// </summary>
        private void OnSmartClickEnabledChanged()
        {
            IsInSmartClickMode = SmartClickToggleEnabled;
        }

        private void OnDisplayedTileStateChanged()
        {
            if (DisplayedTileStateChanged != null)
            {
                DisplayedTileStateChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// When the view changes, update the cached view values and the map control
        /// </summary>
        private void OnViewAreaChanged()
        {
            // The cached view area and scale factor are refreshed before CalculateVisibleViewArea
            // runs.
            m_viewArea = ViewArea;
            m_scaleFactor = ScaleFactor;

            CalculateVisibleViewArea();

            if ( MapEngine != null )
            {
                // OnZoomChanged is called only when the level differs from the stored m_zoomLevel,
                // which is updated first.
                var zoomLevel = MapEngine.GetZoomLevel();
                if ( zoomLevel != m_zoomLevel )
                {
                    m_zoomLevel = zoomLevel;
                    // Display level was changed
                    OnZoomChanged();
                }
            }


            // Bubble bounds are updated even when events are being ignored.
            m_bubbleManager?.UpdateBubbleBounds();

            // All steps above also run during Query's own ViewArea assignment; only the push to
            // the map control is skipped.
            if ( m_ignoreEvents )
            {
                return;
            }

            var mapControl = MapControl as MapControl;

            // If MapControl is not a MapControl or the engine is not ready, the area is kept in
            // m_pendingViewArea instead of being applied.
            if ( mapControl != null && IsMapEngineReady )
            {
                mapControl.ViewArea = ViewArea;
            }
            else
            {
                m_pendingViewArea = ViewArea;
            }
        }

        private void OnLockDisplayChanged()
        {
            OnMapLockChanged();
        }

        private void OnLockZoomChanged()
        {
            OnMapLockChanged();
        }

        private void OnMapLockChanged()
        {
            // The map counts as locked when either the zoom or the display is locked, and
            // MapLockChanged fires only when that combined value changes. For example, setting
            // LockZoom while LockDisplay is already true raises nothing.
            var IsLocked = LockZoom || LockDisplay;

            // Lock changed
            if ( m_isMapLocked != IsLocked )
            {
                MapLockChanged?.Invoke(this, EventArgs.Empty);
            }

            m_isMapLocked = IsLocked;
        }

        /// <summary>
        /// Occurs when the zoom level changes.
        /// </summary>
        private void OnZoomChanged()
        {
            // Nothing to do
        }
        #endregion

        #endregion

        #region Protected Members

        /// <summary>
        /// Creates views for all map objects
        /// </summary>
        /// <param name="items"></param>
        private void CreateViews( IEnumerable<IMapObject> items )
        {
            // Without a canvas or map service no views are created, but the timing display and the
            // IsCalculatingItems reset at the end still run.
            if ( m_geographicMapCanvas != null && m_mapService != null )
            {
                // Get Map
                var map = GetMap();
                var mapEngine = m_geographicMapCanvas.MapEngine;
                if ( map != null && mapEngine != null )
                {
                    var mapEntity = map.EntityGuid;
                    List<IMapObjectView> toFetchPresentation = new List<IMapObjectView>();
                    var itemsList = new List<IMapObject>();
                    bool isDrillingMap = false;
                    bool hasField = false;

                    // Only objects with no cached view under their guid go on. Any MOShape among
                    // them marks a drilling map, which leads to InvalidateFieldOfViews(null) at
                    // the end.
                    foreach ( var item in items )
                    {
                        var guid = item.Guid;

                        // Create new views only for new map objects
                        if ( !m_views.ContainsKey( guid ) )
                        {
                            itemsList.Add(item);

                            if (item is MOShape)
                            {
                                isDrillingMap = true;
                            }

                        }
                    }

                    // Are there any views in the query cache for new map objects
                    if ( itemsList.Count > 0 )
                    {
                        // All new objects are turned into views in one batch, using a context
                        // built from the map entity and the engine's mapping identifier.
                        var mappingId = mapEngine.GetMappingIdentifier();
                        var mapContext = new MapContext(mapEntity, false, mappingId);
                        var views = m_mapService.CreateViews(itemsList, mapContext);

                        if ( views != null )
                        {
                            foreach ( var view in views )
                            {
                                // Views are cached by view.Id. Only views not yet cached are
                                // stored and queued for presentation prefetch, and any
                                // IIdentityItem among them requests a monitor filter update.
                                var viewGuid = view.Id;

                                // Add to list of available views
                                if ( !m_views.ContainsKey(viewGuid) )
                                {
                                    toFetchPresentation.Add(view);
                                    m_views.TryAdd(viewGuid, view);

                                    if ( view is IIdentityItem )
                                    {
                                        hasField = true;
                                    }
                                }

                                // Field-of-view blocking views are tracked in their own list,
                                // without duplicates, whether or not the view is new.
                                if (view is IFieldOfViewBlockingItem IFovBlockingView && !m_blockingViews.Contains(IFovBlockingView))
                                {
                                    m_blockingViews.Add(IFovBlockingView);
                                }

                                // For a cluster, each clustered item's layer is marked as having
                                // content, but only when LayerManager is a MapLayerManager.
                                if( view is Items.Cluster cluster && LayerManager is MapLayerManager layerManager)
                                {
                                    cluster.Items.ForEach(item => layerManager.IndicateHasContent(item.LayerId));
                                }
                            }
                        }
                    }

                    // The filter is updated at most once per call, not once per identity view.
                    if ( hasField )
                    {
                        UpdateEntityMonitorFilter();
                    }

                    // The lookup uses the object's guid, so only cluster views whose Id equals
                    // that guid get the monitoring and tile setup.
                    foreach ( var item in itemsList )
                    {
                        if ( m_views.TryGetValue( item.Guid , out var view ) && view is Items.Cluster )
                        {
                            var cluster = view as Items.Cluster;

                            // Make sure if anyone is monitoring, we forward it to the cluster
                            cluster.MonitorEvents = Monitoring.MonitorClusteredEntities;

                            // Initialize default tiles content for all cluster
                            // Only fields, not alarms. This helps trace back the cluster an alarm belongs to.
                            if( !cluster.HasAlarmNotification() && cluster.Fields != null )
                            {
                                DisplayNotificationTileContent( view, cluster.Fields, false );
                            }
                        }
                    }

                    if ( toFetchPresentation.Count > 0 )
                    {
                        // Trigger the PrefetchViewsAsync without waiting for it's Result to prevent the message queue from being blocked
                        PrefetchViewsAsync(toFetchPresentation).FireAndForget();
                    }

                    if( isDrillingMap )
                    {
                        InvalidateFieldOfViews( null );
                    }
                }
            }

            // When the stopwatch is running, it is stopped here and its elapsed time is shown as
            // text.
            if( m_calculateItemTime.IsRunning)
            {
                m_calculateItemTime.Stop();
                m_LastUpdateTime.Text = $"Time to refresh items: { m_calculateItemTime.Elapsed.ToString()}"; 
            }

            // This checks the source of the latest Query, not the token of the call that produced
            // these items.
            if((m_queryCancellationTokenSource != null) && !m_queryCancellationTokenSource.Token.IsCancellationRequested )
            {
                IsCalculatingItems = false;
            }
        }
        #endregion

        /// <summary>
        /// Adds the layers supported by the current map to the map engine
        /// </summary>
        /// <param name="mapEngine">The map engine.</param>
        private void AddLayers( IMapEngine mapEngine )
        {
            // Builders are sorted by ascending Priority, so lower-priority builders create and add
            // their layers first.
            var layersManager = m_geographicMapCanvas.LayersManager;
            var map = GetMap( m_mapId );
            if ( map != null )
            {
                var mappingId = mapEngine.GetMappingIdentifier();
                var mapContext = new MapContext( map.EntityGuid, false, mappingId );

                var layerBuilders = new List<IMapLayerBuilder>( m_workspace.Components.Get<IMapLayerBuilder>( SynergisComponents.MapLayerBuilder ) );
                layerBuilders.Sort( ( first, second ) => first.Priority.CompareTo( second.Priority ) );

                foreach ( var layerBuilder in layerBuilders )
                {
                    var builderId = layerBuilder.UniqueId;

                    if ( layerBuilder.IsSupported( mapContext ) )
                    {
                        // The first time a builder supports the map, its layers are created,
                        // initialized, added and indexed by their priority, then cached by the
                        // builder's UniqueId. A null result caches nothing, so creation is tried
                        // again on the next call.
                        if ( !m_layers.TryGetValue( builderId, out var layers ) )
                        {
                            layers = layerBuilder.CreateLayers( mapContext );
                            if ( layers != null )
                            {
                                m_layers.TryAdd( builderId, layers );
                                foreach ( var layer in layers )
                                {
                                    layer.Initialize( mapEngine );
                                    layersManager.AddLayer( layer );
                                    layersManager.SetLayerIndex( layer.Id, layer.Priority );
                                }
                            }
                        }
                        else
                        {
                            // Cached layers are re-added only when missing from the manager,
                            // SetLayerIndex is not reapplied here, and every cached layer is
                            // updated with the new context.
                            foreach ( var layer in layers )
                            {
                                if ( !layersManager.ContainsLayer( layer.Id ) )
                                {
                                    layer.Initialize( mapEngine );
                                    layersManager.AddLayer( layer );
                                }

                                layer.Update( mapContext );
                            }
                        }
                    }
                    else if ( m_layers.TryGetValue( builderId, out var unsupportedLayers ) )
                    {
                        // The layers are no longer supported by this map
                        foreach ( var layer in unsupportedLayers )
                        {
                            // Removed layers stay in m_layers, so if a later map is supported
                            // again they are re-added through the cached path above.
                            layersManager.RemoveLayer( layer.Id );
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds the new map objects to the cached list and notifies the change
        /// </summary>
        /// <param name="mapObjects">The map objects.</param>
        private void AddMapObjectsToList( IList<IMapObject> mapObjects )
        {
            // Objects are deduplicated by Guid, and only newly added ones go into a single Add
            // notification; with nothing new, no event is raised.
            var addedObjects = new List<IMapObject>();
            foreach ( var mapObject in mapObjects )
            {
                if ( !m_mapObjects.ContainsKey( mapObject.Guid ) )
                {
                    m_mapObjects.TryAdd( mapObject.Guid, mapObject );
                    addedObjects.Add( mapObject );
                }
            }

            if ( addedObjects.Count > 0 )
            {
                MapObjectsChanged?.Invoke( this, new NotifyCollectionChangedEventArgs( NotifyCollectionChangedAction.Add, addedObjects ) );
            }
        }

        private void ApplyPreviousView(IBOMap map)
        {
            // The flag is cleared on every call and set again only when an Esri engine has not
            // loaded yet.
            m_applyPreviousViewOnLoaded = false;
            if (m_previousView == null)
            {
                return;
            }

            // IsInView starts true, so a map that is neither georeferenced nor on an Esri engine
            // gets the previous view with no bounds check.
            var IsInView = true;

            if ( map?.GeoReference?.IsValid == true && MapEngine != null )
            {
                // The stored center is converted to pixels and tested against the pixel positions
                // of logical (0,0) and (1,1); a center that cannot be converted is rejected. For
                // example, with corners (0,0) and (800,600), a center at (400,300) passes and one
                // at (900,300) fails.
                var centerPixel = MapEngine.CoordinateToPixel(m_previousView.Center);
                if (  centerPixel != null )
                {
                    var center = centerPixel.Value;
                    var bottomLeft = MapEngine.LogicalToPixel(new Point(0, 0));
                    var topRight = MapEngine.LogicalToPixel(new Point(1, 1));
                    var InYBounds = bottomLeft.Y <= center.Y && center.Y <= topRight.Y;
                    var InXBounds = bottomLeft.X <= center.X && center.X <= topRight.X;

                    IsInView = InXBounds && InYBounds;
                }
                else
                {
                    IsInView = false;
                }
            }
            else if ( MapEngine is IEsriEngine )
            {
                if ( !MapEngine.IsMapLoaded )
                {
                    // Esri engine is sometimes unable to set the ScaleFactor right after loading if the dimensions are empty.
                    // Cache the operation to be performed later on when the web browser load event is triggered.
                    m_applyPreviousViewOnLoaded = true;
                    IsInView = false;
                }
                else
                {
                    // Check if the view was out of bounds.
                    var center = m_previousView.Center;
                    // On a loaded Esri map the center's latitude must lie between the view's top
                    // and bottom and its longitude between its left and right.
                    var viewArea = MapEngine.GetViewArea(false);
                    var InXBounds = viewArea.TopLeft.Latitude >= center.Latitude && center.Latitude >= viewArea.BottomRight.Latitude;
                    var InYBounds = viewArea.TopLeft.Longitude <= center.Longitude && center.Longitude <= viewArea.BottomRight.Longitude;

                    IsInView = InXBounds && InYBounds;
                }
            }

            // A geolocalized map reuses the stored view directly; otherwise the stored logical
            // view area is converted to coordinates and wrapped with the stored center and scale.
            // Both are animated.
            if ( IsInView )
            {
                var Animate = true;
                if ( map.GeoLocalized )
                {
                    ApplyDefaultView(m_previousView, Animate );
                }
                else
                {
                    var viewArea = LogicalToCoordinate(m_previousView.ViewArea);
                    ApplyDefaultView(new MapViewXml(m_previousView.Center, m_previousView.ScaleFactor, viewArea), Animate );
                }
            }
        }

        private void ProcessSmartInputs()
        {
            // Smart input is handled only under a standard license.
            if (!m_isStandardLicense)
            {
                return;
            }

            if (m_geographicMapCanvas.MapEngine == null)
            {
                return;
            }

            // The lasso is centered on the mouse-down point, so its top-left corner is that point
            // minus half its size. For example, a click at (200,150) with a 100 by 60 lasso gives
            // left 150 and top 120.
            var top = m_mouseDownLeftClickPosition.Y - LassoRectangle.ActualHeight / 2;
            var left = m_mouseDownLeftClickPosition.X - LassoRectangle.ActualWidth / 2;

            // A sized position is used only when the lasso is at least as large as the cross in
            // both dimensions; otherwise a point position is passed.
            SmartClickPosition position = (LassoRectangle.Width >= Cross.Width && LassoRectangle.Height >= Cross.Height) ? new SmartClickPosition(left, top, new Size(LassoRectangle.ActualWidth, LassoRectangle.ActualHeight))
                                                                                                        : new SmartClickPosition(left, top);

            // The lasso is hidden and shrunk only after its size has been read into the position.
            LassoRectangle.Visibility = System.Windows.Visibility.Collapsed;
            LassoRectangle.Height = 0;
            LassoRectangle.Width = 0;
            Cross.Visibility = System.Windows.Visibility.Collapsed;

            var map = GetMap(MapId);
            if (map != null)
            {
                // The handler receives every current view, along with the position and the map.
                SmartClickHandler.OnSmartClick(m_workspace, GetViews(), position, map, MapEngine,this);
            }
        }
    }
}
