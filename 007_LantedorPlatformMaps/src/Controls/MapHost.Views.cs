/*
 * Implements the view side of the map host control. It finds an entity and zooms to it, switching
 * maps when needed and handing alarms to a separate path. It throttles re-queries of map objects
 * with a dispatcher timer and handles keyboard shortcuts that overlay entity names or open a
 * diagnostic panel. It also converts rectangles between geographic, pixel and logical coordinates,
 * and detaches views from selection, bubbles and monitoring. Tile bubbles kept from an earlier
 * display are restored onto current views, and layers from the map service are added. Shared state
 * includes the m_views dictionary, the m_currentlySelected list, the m_currentlyMonitoring map and
 * the bubble manager.
 */
namespace Lantedor.Platform.Maps.Controls
{
    using Lantedor.Diagnostics.Logging;
    using Lantedor.Mapping.Interface;
    using Lantedor.Mapping.Interface.Layers;
    using Lantedor.Mapping.Layers;
    using Lantedor.Platform.Interfaces.Maps;
    using Lantedor.Platform.Interfaces.Maps.Logic.SmartClick;
    using Lantedor.Platform.Maps.Items;
    using Lantedor.Platform.Maps.Layers;
    using Lantedor.Platform.Maps.Logic.SmartClick;
    using Lantedor.Platform.Maps.MapObjects;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
    using Lantedor.Synergis.Common.Interfaces.Fields;
    using Lantedor.Synergis.Common.Interfaces.Services;
    using Lantedor.Synergis.Common.Interfaces.Tiles;
    using GMap.NET.WindowsPresentation;
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Automation.Peers;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using System.Windows.Threading;
    using global::Lantedor.Epsilon.Common.Interfaces.Workspace;
    using global::Lantedor.Geometry;
    using global::Lantedor.Platform.Interfaces.Services;
    using global::Lantedor.Platform.Maps.Configuration;
    using global::Lantedor.Platform.Maps.Viewers;
    using global::Lantedor.Platform.Maps.Viewers.Bubbles;
    using global::Lantedor.Workspace;
    using Entity = global::Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOEntity;
    using IMapObject = global::Lantedor.Platform.Interfaces.Maps.IMapObject;
    using IMapObjectView = global::Lantedor.Platform.Interfaces.Maps.IMapObjectView;

    /// <summary>
    /// Interaction logic for MapHost.xaml
    /// </summary>
    public partial class MapHost : UserControl , IMapHost, IEventLauncherSynchronize, IMapObjectsReference
    {
        /// <summary>
        /// Searches for specific entity by guid and zooms and centers on maps.
        /// </summary>
        /// <param name="context">The contextual data containing guid of the entity to search</param>
        /// <param name="changeMapAutomatically">When set to <see langword="true" /> the view will switch to the map of the entity else no.</param>
        public void FindAndZoomOnEntity(RequestedEntityContext context, bool changeMapAutomatically)
        {
            Guid entityId = context.EntityGuid;
            FieldsCollection fields = context.Fields;
            // When the proxy, its entity manager or the map service is missing, the call does
            // nothing and raises no error.
            if (m_proxy != null && m_proxy.EntityManager != null && m_mapService != null)
            {
                var entity = m_proxy.EntityManager.GetEntity<IBOEntity>(entityId);
                if (entity != null)
                {
                    // Alarms go through FindAndZoomOnAlarm with the fields and the flag. Every
                    // other entity type goes through the area lookup below.
                    if (entity is IBOAlarm)
                    {
                        FindAndZoomOnAlarm(entity as IBOAlarm, fields, changeMapAutomatically);
                    }
                    else
                    {
                        // First, see if we must change of map to find the selected entity
                        Entity area = !changeMapAutomatically ? m_mapService.SelectAreaFromEntity(entityId) : m_mapService.GetAreasFromEntity(entityId).FirstOrDefault();
                        // When no area is found for the entity, RequestedEntity is left as it was
                        // and no zoom or map change happens.
                        if (area != null)
                        {
                            // Set the RequestedEntity so that the map engine knows what we are looking for after map change
                            RequestedEntity = context;
                            // GetMap(MapId) gives the map currently shown. Comparing its guid with
                            // the area guid chooses between zooming right away and switching maps.
                            IBOMap map = GetMap(MapId);
                            // Test for map change
                            if (map != null && map.EntityGuid == area.EntityGuid)
                            {
                                // No map change required - zoom on entity now
                                ZoomOnEntity(context);
                            }
                            else
                            {
                                // Change map
                                MapId = area.EntityGuid;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the field of view blocking items.
        /// </summary>
        /// <returns>The field of view blocking items.</returns>
        public IList<IFieldOfViewBlockingItem> GetFieldOfViewBlockingItems()
        {
            // The list is built under the lock on m_views, so callers get a new list on each call
            // and can change it without touching m_blockingViews.
            lock (m_views)
            {
                // Blocking views come first and the walls are appended after them.
                var result = new List<IFieldOfViewBlockingItem>(m_blockingViews);
                result.AddRange(Walls);
                return result;
            }
        }

        /// <summary>
        /// This method refreshes (re-draw) all the <see cref="IBubbleMapObjectView"/> then check for new alarms to notify to do.
        /// </summary>
        public void RefreshBubblesAndAlarms()
        {
            // Bubbles are redrawn first, then alarm notifications are updated when monitoring
            // exists, and last, kept tile bubbles are restored for the current map.
            RefreshBubbles();
            m_mapMonitoring?.UpdateAlarmsNotifications();
            RefreshTileBubbles();
        }

        /// <summary>
        /// This method refreshes (re-draw) all the <see cref="IBubbleMapObjectView"/>
        /// </summary>
        public void RefreshBubbles()
        {
            if (m_bubbleManager != null)
            {
                m_bubbleManager.RefreshBubbles();
            }
        }

        /// <summary>
        /// Simplifies raising a right click event
        /// </summary>
        /// <param name="e">EventArgs which will be used to raise up the event</param>
        public void OnMouseRightClick(MouseButtonEventArgs e)
        {
            // Runs the base right-button-up handling, then the single right-click logic, and then
            // marks the event handled so it stops routing.
            OnMouseRightButtonUp(e);
            HandleSingleRightClick();
            e.Handled = true;
        }

        /// <inheritdoc />
        public IMapObjectView GetView(Guid id)
        {
            // Returns null when no view is registered under the id.
            m_views.TryGetValue(id, out var mapObjectView);
            return mapObjectView;
        }

        /// <inheritdoc />
        public IList<IMapObjectView> GetViews()
        {
            // Returns a copy of the values, so adding or removing views later does not change the
            // returned list.
            return new List<IMapObjectView>(m_views.Values);
        }

        /// <summary>
        /// Invalidates the map objects by requesting fresh data from the proxy.
        /// </summary>
        /// <param name="invalidateDelay">The minimum time to wait before requesting new data from the proxy.
        /// Waiting to min amount of time between new data requests limits the number of times the UI needs to update the rendering.</param>
        protected internal void InvalidateMapObjects(TimeSpan? invalidateDelay = null)
        {
            // While the engine is missing or the map is panning, the invalidation is dropped, not
            // queued.
            if (MapEngine == null || MapEngine.IsPanning)
            {
                return;
            }

            // Environment.TickCount counts milliseconds in an int. The subtraction below wraps in
            // unchecked arithmetic, so the difference stays correct across a wraparound for gaps
            // under about 24.8 days.
            int now = Environment.TickCount;
            // A delay given by the caller overrides the default m_invalidateDelay for this call
            // and for the timer interval.
            var realInvalidateDelay = invalidateDelay ?? m_invalidateDelay;
            // Example: the last recorded tick is 10000 and the delay is 500 ms. A call at 10200
            // gives 200 < 500 and takes the deferred timer path, while a call at 10600 queries at
            // once. Within this method, only the deferred path records m_lastInvalidateTick.
            if (now - m_lastInvalidateTick < realInvalidateDelay.TotalMilliseconds)
            {
                // For all invalidates within a short time window, only queue one invalidate call.
                if (m_invalidateTimer != null && m_invalidateTimer.IsEnabled)
                {
                    // A timer that is already running will cover this call, so the burst produces
                    // a single query.
                    return;
                }

                if (m_invalidateTimer == null)
                {
                    // The timer is created lazily on the current thread's dispatcher. This
                    // constructor already enables it, and the Stop and Start below restart it so
                    // the whole interval counts from now.
                    m_invalidateTimer = new DispatcherTimer(realInvalidateDelay, DispatcherPriority.Normal, OnTimerInvalidateTick, Dispatcher.CurrentDispatcher);
                }
                else
                {
                    // Reuses the existing timer but applies this call's delay, which may differ
                    // from the previous one.
                    m_invalidateTimer.Interval = realInvalidateDelay;
                }

                m_invalidateTimer.Stop();
                m_invalidateTimer.Start();
                // Recording the tick here keeps later calls inside the same window on the deferred
                // path.
                m_lastInvalidateTick = now;
                return;
            }

            // The calculating flag is raised before Query starts fetching fresh map-object data.
            IsCalculatingItems = true;
            Query();
        }

        /// <summary>
        /// Override to prevent drag drop from being captured by parent
        /// </summary>
        protected override AutomationPeer OnCreateAutomationPeer()
        {
            // Returning null means UI automation clients get no peer for this control.
            return null;
        }
        /// <summary>
        /// Forwarded messages to the WPF drawing engine, we take our chance to scan for some custom keys
        /// </summary>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // The modifier state is captured before UpdateModeState runs and is used later for the
            // Ctrl+Shift+A check.
            ModifierKeys previousState = e.KeyboardDevice.Modifiers;
            UpdateModeState();

            // Only the left Alt and left Ctrl keys trigger the name overlay; the right-hand keys
            // do not.
            if ((e.KeyboardDevice.IsKeyDown(Key.LeftAlt)) && (e.KeyboardDevice.IsKeyDown(Key.LeftCtrl)))
            {
                // Overlays are built only when none are shown yet, so key auto-repeat does not
                // rebuild them.
                if (m_currentlyDisplayingNameNotifications.Count == 0)
                {
                    var items = GetViews().OfType<MapItem>().ToList();
                    // More than 100 visible items shows no names. For example, with 150 visible
                    // items nothing is drawn, but the key is still marked handled below.
                    if (items.Count(item => item.IsVisible) <= 100)
                    {
                        m_currentlyDisplayingNameNotifications.Clear();
                        foreach (var item in items)
                        {
                            if (item.IsVisible)
                            {
                                // Only entity, shape and image items carry an entity id. Every
                                // other item type gets Guid.Empty and is skipped.
                                Guid entityId = item is EntityMapItem ?
                                    (item as EntityMapItem).EntityId : item is ShapeItem ?
                                        (item as ShapeItem).EntityId : item is ImageItem ?
                                            (item as ImageItem).EntityId : Guid.Empty;
                                if (entityId != Guid.Empty)
                                {
                                    var entity = m_proxy.EntityManager.GetEntity<IBOEntity>(entityId);
                                    // Items that already have a top-most notification keep it and
                                    // are not added to the tracked list.
                                    if (entity != null && !HasTopMostNotification(item))
                                    {
                                        var content = new TextBlock()
                                        {
                                            Text = entity.Name,
                                            Foreground = Brushes.White,
                                            Margin = new Thickness(4)
                                        };
                                        DisplayContent(item, content, null, false, true);
                                        // The item is tracked so that OnKeyUp can hide exactly
                                        // these overlays.
                                        m_currentlyDisplayingNameNotifications.Add(item);
                                    }
                                }
                            }
                        }
                    }
                    // The key is marked handled even when the 100-item limit skipped the overlay,
                    // so the canvas never receives it.
                    e.Handled = true;
                }
            }
            else if (previousState == (ModifierKeys.Control | ModifierKeys.Shift) && e.Key == Key.A && m_diagnostic.Visibility != Visibility.Visible)
            {
                // The diagnostic panel is initialized each time before it is shown. This path
                // leaves the event unhandled, so it may still reach the canvas below.
                m_diagnostic.Initialize(m_workspace, this);
                m_diagnostic.Visibility = Visibility.Visible;
            }

            if (!e.Handled)
            {
                // The key goes to the canvas when no tile bubbles are open or when Ctrl is the
                // only modifier. If the bubble manager or its TileBubbles is null, the comparison
                // with 0 is false, so only the Ctrl case forwards the key.
                if (m_bubbleManager?.TileBubbles?.Count == 0 || Keyboard.Modifiers == ModifierKeys.Control)
                {
                    m_geographicMapCanvas.OnExternalKeyDown(e);
                }
            }
        }
        /// <summary>
        /// Forwarded messages to the WPF drawing engine, we take our chance to scan for some custom keys
        /// </summary>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            // After disposal, key-up is ignored entirely, including the base handling and the mode
            // update.
            if (m_disposed)
            {
                return;
            }

            // Releasing any key hides the diagnostic panel opened by Ctrl+Shift+A.
            m_diagnostic.Visibility = Visibility.Collapsed;

            // Releasing any key also removes every name overlay shown by Alt+Ctrl and empties the
            // tracking list.
            if (m_currentlyDisplayingNameNotifications.Count > 0)
            {
                foreach (IMapObjectView item in m_currentlyDisplayingNameNotifications)
                {
                    HideNotification(item);
                }
                m_currentlyDisplayingNameNotifications.Clear();
            }

            base.OnKeyUp(e);
            // The mode state is recomputed after the base handler has processed the key release.
            UpdateModeState();
        }

        protected void OnDesignerSurfacePreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            // Resets the cursor to the arrow whenever a mouse button is released on the designer
            // surface.
            this.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Gets the rect centered on coords.
        /// </summary>
        /// <param name="center">The center.</param>
        /// <param name="viewArea">The view area.</param>
        /// <returns></returns>
        private LatLngRectangle GetRectCenteredOnCoords(Coordinate center, LatLngRectangle viewArea)
        {
            // Keeps the size of viewArea but moves it to a new center. Example: corners at
            // longitude 10 to 12 and latitude 50 to 49 give a width of 2 and a height of 1 around
            // the given center.
            var topLeft = viewArea.TopLeft;
            var bottomRight = viewArea.BottomRight;
            var width = Math.Abs(topLeft.Longitude - bottomRight.Longitude);
            var height = Math.Abs(topLeft.Latitude - bottomRight.Latitude);
            return new LatLngRectangle(center, width, height);
        }

        private void AdjustCenterOffset()
        {
            // The offset exists only when the active page of the active monitor is an IMapPage;
            // otherwise nothing changes.
            var monitor = m_workspace.ActiveMonitor;
            var offset = (monitor.ActivePage as IMapPage)?.CenterOffset;
            // A zero offset on both axes leaves the center untouched.
            if (offset != null && (Math.Abs(offset.Value.X) > 0 || Math.Abs(offset.Value.Y) > 0))
            {
                if (m_geographicMapCanvas?.CenterPoint is Coordinate centerCoordinate)
                {
                    // The shift is done in screen pixels. Example: a center at pixel (400,300)
                    // with offset (50,-20) becomes the coordinate under pixel (450,280).
                    var centerPixel = MapEngine.CoordinateToPixel(centerCoordinate);
                    // If the center cannot be mapped to a pixel, the center is left as it is.
                    if (centerPixel.HasValue)
                        m_geographicMapCanvas.CenterPoint = MapEngine.PixelToCoordinate(new Point(centerPixel.Value.X + offset.Value.X, centerPixel.Value.Y + offset.Value.Y));
                }
            }
        }

        private void CalculateVisibleViewArea()
        {
            // The full ViewArea is used when there is no canvas, the map is not loaded, or every
            // margin is zero.
            LatLngRectangle visibleViewArea = ViewArea;

            if (m_geographicMapCanvas != null && (MapEngine?.IsMapLoaded ?? false))
            {
                Thickness thickness = m_geographicMapCanvas.ControlsMargin;
                if (thickness.Left > 0 || thickness.Top > 0 || thickness.Bottom > 0 || thickness.Right > 0)
                {
                    // The corners are the pixels just inside the controls margin on each side of
                    // the control.
                    var topLeft = MapEngine.PixelToCoordinate(new Point(thickness.Left, thickness.Top));
                    var bottomRight = MapEngine.PixelToCoordinate(new Point(ActualWidth - thickness.Right, ActualHeight - thickness.Bottom));

                    // Each of these four checks handles a corner that has crossed the center,
                    // which happens when the margins exceed half the view. That side then falls
                    // back to the matching edge of the full ViewArea.
                    if (topLeft.Longitude >= Center.Longitude)
                    {
                        topLeft.Longitude = ViewArea.TopLeft.Longitude;
                    }

                    if (topLeft.Latitude <= Center.Latitude)
                    {
                        topLeft.Latitude = ViewArea.TopLeft.Latitude;
                    }

                    if (bottomRight.Longitude <= Center.Longitude)
                    {
                        bottomRight.Longitude = ViewArea.BottomRight.Longitude;
                    }

                    if (bottomRight.Latitude >= Center.Latitude)
                    {
                        bottomRight.Latitude = ViewArea.BottomRight.Latitude;
                    }

                    visibleViewArea = new LatLngRectangle(topLeft, bottomRight);
                }
            }
            VisibleViewArea = visibleViewArea;
        }

        private LatLngRectangle? CoordinateToLogical(LatLngRectangle viewArea)
        {
            // If either corner cannot be converted to a pixel, the method returns null.
            var topLeft = MapEngine.CoordinateToPixel(viewArea.TopLeft);
            var bottomRight = MapEngine.CoordinateToPixel(viewArea.BottomRight);
            if (topLeft != null && bottomRight != null)
            {
                var logicalTopLeft = MapEngine.PixelToLogical(topLeft.Value);
                var logicalBottomRight = MapEngine.PixelToLogical(bottomRight.Value);
                // The logical points are stored in a LatLngRectangle. LogicalToCoordinate reads
                // them back using Longitude as X and Latitude as Y.
                return new LatLngRectangle(logicalTopLeft.Y, logicalTopLeft.X, logicalBottomRight.Y, logicalBottomRight.X);
            }
            return null;
        }

        private void DetachViews(IList<IMapObjectView> views)
        {
            // Each guard logs a debug trace and returns without changing selection, bubbles or
            // monitoring.
            if (views == null || !views.Any())
            {
                m_logger.TraceDebug("Unable to detach views. The list of views to detach is null or empty.");
                return;
            }

            if (m_disposed || m_bubbleManager == null)
            {
                m_logger.TraceDebug("Unable to detach views. MapHost is disposed.");
                return;
            }

            if (m_currentlySelected == null || m_currentlyMonitoring == null)
            {
                m_logger.TraceDebug("Unable to detach views. MapHost has invalid list of currently monitor and selected entities.");
                return;
            }

            // Each view is deselected, and selection entries whose UniqueId equals the view's Id
            // are removed.
            foreach (var view in views)
            {
                view.IsSelected = false;
                m_currentlySelected.RemoveAll(x => x.UniqueId == view.Id);
            }

            // Bubbles are detached only after the views have been deselected.
            m_bubbleManager.Detach(views);

            // Detach monitoring as well
            var monitoring = new List<KeyValuePair<Guid, ITileState>>(m_currentlyMonitoring);

            // Extract all views guids
            var viewsGuids = views.Select(v => v.UniqueId).ToList();

            // See if monitoring view is about to be removed
            foreach (var monitoringView in monitoring)
            {
                // Monitoring entries are keyed by the view's UniqueId. The loop walks a copy, so
                // entries can be removed from the live dictionary while iterating.
                if (viewsGuids.Contains(monitoringView.Key))
                {
                    m_currentlyMonitoring.TryRemove(monitoringView.Key, out var _);
                }
            }
        }

        private LatLngRectangle LogicalToCoordinate(LatLngRectangle viewArea)
        {
            // Reverses CoordinateToLogical, going from logical points to pixels and then to
            // coordinates.
            var topLeft = MapEngine.LogicalToPixel(new Point(viewArea.TopLeft.Longitude, viewArea.TopLeft.Latitude));
            var bottomRight = MapEngine.LogicalToPixel(new Point(viewArea.BottomRight.Longitude, viewArea.BottomRight.Latitude));
            // Unlike the forward conversion, the pixel-to-coordinate results are used here without
            // null checks.
            var coordTopLeft = MapEngine.PixelToCoordinate(topLeft);
            var coordBottomRight = MapEngine.PixelToCoordinate(bottomRight);
            return new LatLngRectangle(coordTopLeft, coordBottomRight);
        }

        /// <summary>
        /// Remove the items from the selection list.
        /// </summary>
        /// <param name="items">The items to remove from the selection list.</param>
        public void RemoveSelection(IList<IMapObject> items)
        {
            var views = new List<IMapObjectView>();
            foreach (var item in items)
            {
                // Each item is cast to the datastore IMapObject interface to read its Guid. An
                // item that does not implement that interface throws InvalidCastException.
                var id = ((global::Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IMapObject)item).Guid;
                // Items with no registered view are skipped and do not reach the selection
                // removal.
                var view = GetView(id);
                if (view != null)
                {
                    views.Add(view);
                    // The tile of each found view is hidden before the view is removed from the
                    // selection.
                    HideTile(view, false);
                }
            }

            RemoveSelection(views);
        }

        /// <summary>
        /// Remove the items from the list.
        /// </summary>
        /// <param name="items">The items to remove from the selection list.</param>
        public void RemoveSelection(IList<IMapObjectView> items)
        {
            bool selectionChanged = false;
            items.ForEach(item =>
            {
                // Items that are not selected are ignored and do not count as a change.
                if (m_currentlySelected.Contains(item))
                {
                    m_currentlySelected.Remove(item);
                    item.IsSelected = false;
                    selectionChanged = true;
                }
            });
            // SynchronizeSelection runs even when nothing changed. The event fires only when at
            // least one item was removed, and it carries the guids that SynchronizeSelection
            // returned.
            var selected = SynchronizeSelection();
            if (selectionChanged)
            {
                this.SelectionChanged?.Invoke(this, new GuidsEventArgs() { SelectedGuids = selected });
            }
        }

        /// <summary>
        /// Test all the items for a non ui dependant smart-click
        /// Only focal cone can implement this
        /// </summary>
        private List<Guid> TestNonUiDependeSmartClick(Coordinate location)
        {
            var result = new List<Guid>();

            // Works on a copy of the map-object values taken at this moment.
            var mapObjects = new List<IMapObject>(m_mapObjects.Values);

            // The handler returns pairs of an entity and its PTZ values, or null when there is
            // nothing to apply.
            var focalCones = SmartClickHandler.OnSmartClick(m_workspace.Proxy, mapObjects, location);

            if (focalCones != null)
            {
                foreach (var focalCone in focalCones)
                {
                    // The focal cone's linked id is added; a missing Link adds Guid.Empty.
                    result.Add(focalCone.Item1.Link.GetValueOrDefault());

                    var entity = focalCone.Item1;
                    var ptzValues = focalCone.Item2;

                    // Views that are not ISmartClickCapable are skipped, but their linked id has
                    // already been added.
                    var smartClickCapable = GetView(entity.Guid) as ISmartClickCapable;
                    smartClickCapable?.OnSmartClick(ptzValues);
                }
            }

            return result;
        }

        /// <summary>
        /// Zooms on given location.
        /// </summary>
        /// <param name="location">The location.</param>
        private void ZoomOnLocation(Coordinate location)
        {
            IBOMap map = GetMap(MapId);
            if (map != null)
            {
                // Maps with a provider zoom to MaxZoom minus 10, for example 22 becomes 12. Maps
                // without a provider zoom to MaxZoom.
                m_geographicMapCanvas.ZoomLevel = (map.ProviderId != Guid.Empty) ? map.MaxZoom - 10 : map.MaxZoom;
                // The center is set after the zoom level.
                Center = location;
            }
        }

        private void LoadMapObjects()
        {
            // If the host is not ready or the engine or canvas is missing, the pending flag keeps
            // its current value.
            if (m_isReady && m_geographicMapCanvas != null && MapEngine != null)
            {
                // Views are repositioned for the current panning state before invalidation.
                // Invalidation itself does nothing while the map is panning.
                RepositionViews(MapEngine.IsPanning);
                InvalidateMapObjects();
                // The pending flag is cleared only after a load has actually run.
                m_isMapEngineLoadedLoadMapObjectsPending = false;
            }
        }

        private void LoadMapObjectsOnViewChanged()
        {
            LoadMapObjects();
        }

        private void RefreshTileBubbles()
        {
            // A snapshot of the current views is used to match kept bubbles by Id.
            IList<IMapObjectView> mapObject = GetViews();
            if (m_bubbleManager?.BubbleKeeper == null ||
                m_bubbleManager.BubbleKeeper.Count <= 0)
            {
                return;
            }
            // The keepers list is copied before the loop runs.
            foreach (var bubbleKeeper in m_bubbleManager.BubbleKeeper.ToList())
            {
                // Only keepers saved for the map now shown are restored.
                if (bubbleKeeper.MapId != m_mapId)
                {
                    continue;
                }

                var service = m_workspace.Services.Get<ITileContentBuilderService>();
                // The keys are copied because entries are removed from PreviousBubbles inside the
                // loop.
                foreach (var previousView in bubbleKeeper.PreviousBubbles.Keys.ToList())
                {
                    if (mapObject == null)
                    {
                        continue;
                    }

                    // A current view with the same Id is preferred over the kept one.
                    var mapObjectView = mapObject.FirstOrDefault(x => x.Id == previousView.Id);

                    // Without a current view, the kept view is reused only if its object is still
                    // in m_mapObjects and the bubble's moved location lies inside m_viewArea;
                    // otherwise it stays kept for a later pass.
                    if (mapObjectView == null)
                    {
                        var tileBubble = bubbleKeeper.PreviousBubbles[previousView];
                        if (!m_mapObjects.ContainsKey(previousView.Id))
                        {
                            continue;
                        }

                        if (!m_viewArea.Contains(tileBubble.MovedCoordinateLocation.Latitude, tileBubble.MovedCoordinateLocation.Longitude))
                        {
                            continue;
                        }
                        mapObjectView = previousView;
                    }

                    ITileContentGroup tileContent;
                    // Alarm views get alarm tile content, other tile views build their own, and
                    // shape items use alarm content when linked to an alarm or the service
                    // otherwise. Any other type is skipped and stays in PreviousBubbles.
                    switch (previousView)
                    {
                        case ITileMapObjectView tileMapObjectView:
                            {
                                tileContent = previousView is Alarm alarmView ? AlarmSupportHelper.GetTileAlarmContent(m_workspace, alarmView.EntityId) : tileMapObjectView.RetrieveContent();
                                break;
                            }
                        case ShapeItem item:
                            {
                                if (item.IsAssociatedToAnAlarm)
                                {
                                    tileContent = AlarmSupportHelper.GetTileAlarmContent(m_workspace, item.EntityId, item.CurrentlyAssociatedAlarmInstanceId);
                                }
                                else
                                {
                                    tileContent = service.Build(item.EntityId);
                                }

                                break;
                            }
                        default:
                            continue;
                    }

                    // The tile is displayed before the host lookup. The rebuild is skipped when
                    // TileBubbles has no host for the view.
                    DisplayTile(mapObjectView, tileContent, true);
                    var bubbleControl = bubbleKeeper.PreviousBubbles[previousView];
                    TileBubbleHost detachedBubbleControl;
                    m_bubbleManager.TileBubbles.TryGetValue(mapObjectView, out detachedBubbleControl);
                    if (detachedBubbleControl != null)
                    {
                        RebuildBubble(detachedBubbleControl, mapObjectView, tileContent, bubbleControl);
                    }

                    // The entry is removed so each kept bubble is restored only once.
                    bubbleKeeper.PreviousBubbles.Remove(previousView);
                }
            }
        }

        private void RebuildBubble(
            TileBubbleHost availableBubble,
            IMapObjectView currentView,
            ITileContentGroup tileContent,
            MapBubbleControl previousBubbleControl)
        {
            // The tile box is associated with the view before the host is attached with the
            // content.
            availableBubble.TileBox.AssociateView(currentView);
            availableBubble.Attach(currentView, this, tileContent);
            // The tile size is taken from the old bubble minus 8. Example: an old bubble of
            // 200x120 gives a 192x112 tile, and anything under 8 clamps to 0.
            var margin = 8;
            availableBubble.TileBox.Tile.Height = Math.Max(previousBubbleControl.ActualHeight - margin, 0);
            availableBubble.TileBox.Tile.Width = Math.Max(previousBubbleControl.ActualWidth - margin, 0);
            availableBubble.Bubble.IsMoved = true;
            // The moved offset, coordinate and pinned state are copied so the bubble comes back at
            // its previous moved position.
            availableBubble.Bubble.MovedOffset = previousBubbleControl.MovedPixelLocation;
            availableBubble.Bubble.MovedCoordinateLocation = previousBubbleControl.MovedCoordinateLocation;
            availableBubble.TileBox.IsPinned = previousBubbleControl.IsPinned;
            availableBubble.Bubble.IsPinned = previousBubbleControl.IsPinned;
            // The view is added to the selection while keeping any existing selection.
            SelectItem(currentView, keepCurrentSelection: true);
            m_bubbleManager.HideEntityMapItemEllipse(availableBubble.TileBox);
        }

        public void SetControlsOffset(Thickness offset)
        {
            if (m_isMapLocked)
            {
                Thickness lockedMap = new Thickness(0);
                // NaN sides are treated as 0 in the locked banner margin.
                if (!Double.IsNaN(offset.Right))
                {
                    lockedMap.Right += offset.Right;
                }

                if (!Double.IsNaN(offset.Left))
                {
                    lockedMap.Left += offset.Left;
                }

                if (!Double.IsNaN(offset.Top))
                {
                    lockedMap.Top += offset.Top;
                }

                if (!Double.IsNaN(offset.Bottom))
                {
                    lockedMap.Bottom += offset.Bottom;
                }

                m_grdLocked.Margin = lockedMap;
                // The top offset is increased by the banner's last laid-out height, so the canvas
                // controls sit below the banner.
                offset.Top += m_grdLocked.ActualHeight;
            }

            m_geographicMapCanvas.SetControlsOffset(offset);
        }

        private void AddLayers()
        {
            var layerManager = m_geographicMapCanvas.LayersManager;
            // Without a map service, no layers are added.
            IMapService mapService = m_workspace.Services.Get<IMapService>();
            if (mapService != null)
            {
                var layerDescriptors = mapService.GetLayers();
                foreach (var descriptor in layerDescriptors)
                {
                    // Descriptors that produce no layer are skipped.
                    var layer = descriptor.CreateLayer();
                    if (layer != null)
                    {
                        // Each layer is initialized with the map engine before it is handed to the
                        // layer manager.
                        layer.Initialize(MapEngine);
                        layerManager.AddLayer(layer);
                    }
                }
            }
        }
    }
}
