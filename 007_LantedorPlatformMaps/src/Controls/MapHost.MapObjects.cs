/*
 * Keeps the map host's objects in step with the map being shown, the layers that are visible and
 * the items the user selects. Layer changes are debounced by a 250 ms timer before Query runs, and
 * entity data is prefetched in two passes so the second pass can use each entity's cached type.
 * Changing MapId closes the current map and loads the new one, deciding first whether the previous
 * view can be restored. Selection changes are applied by diffing SelectedItems against
 * m_currentlySelected and opening tiles for new entries. Filter delegates, view-area tests and
 * copies of the object collections serve the other partial parts.
 */
using Lantedor.Mapping.Interface;
using Lantedor.Diagnostics.Logging;
using Lantedor.Geometry;
using Lantedor.IO;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Sentinel.Common.Interfaces.ReportQuery;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.Services;
using Lantedor.Synergis.Common.Interfaces.Tiles;
using Lantedor.Platform.Maps.Helpers;
using Lantedor.Platform.Maps.Interfaces;
using Lantedor.Platform.Maps.Items;
using Lantedor.Platform.Maps.MapObjects;
using Lantedor.Platform.Resources.Provider;
using Lantedor.Workspace;
using Lantedor.Windows.Controls;
using SharpKml.Dom;
using SharpKml.Engine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Device.Location;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Xml;
using System.Xml.Serialization;
using Cluster = Lantedor.Platform.Maps.Items.Cluster;
using IMapObject = Lantedor.Platform.Interfaces.Maps.IMapObject;
using IMapObjectView = Lantedor.Platform.Interfaces.Maps.IMapObjectView;
using Lantedor.Epsilon.Common.Interfaces.Pages;
using Lantedor.Sentinel.Common.DataSet.EntityQuery;
using Lantedor.Sentinel.Common.Interfaces;

namespace Lantedor.Platform.Maps.Controls
{
    /// <summary>
    /// Interaction logic for MapHost.xaml
    /// </summary>
    public partial class MapHost : UserControl, IMapHost, IMapInstance, IWorkspaceExtension, IDisposable, IMapOverlaySupport, IEventLauncherSynchronize, IMapObjectsReference
    {
        /// <summary>
        /// Turns clustered-entity monitoring on or off by how many map objects carry a Link. A
        /// threshold below zero, or an unknown map, leaves MonitorClusteredEntities unchanged.
        /// Example: with a threshold of 100, 120 linked objects turn it off and 80 turn it on.
        /// </summary>
        private void UpdateMonitoring()
        {
            if (m_disposed)
            {
                return;
            }

            var map = GetMap(m_mapId);
            int maxEntitiesForEventMonitoringUnderClusters = m_maxEntitiesForEventMonitoringUnderClusters;

            if (map != null && maxEntitiesForEventMonitoringUnderClusters > -1)
            {
                // Only objects with a Link value are counted, so static objects without an entity
                // do not count toward the threshold.
                int entityCount = map.MapObjects.Count(mo => mo.Link.HasValue);
                Monitoring.MonitorClusteredEntities = entityCount <= maxEntitiesForEventMonitoringUnderClusters;
            }
        }

        /// <summary>
        /// Debounces layer display changes: each call stops and restarts one shared 250 ms timer,
        /// so several changes in quick succession lead to a single Query when it finally ticks. The
        /// timer is created lazily on this control's Dispatcher so its tick runs on the UI thread.
        /// </summary>
        private void OnLayerIsDisplayedChanged(object sender, Lantedor.Mapping.Interface.Layers.IMapLayer e)
        {
            if (m_layerIsDislayedChangedTimer == null)
            {
                m_layerIsDislayedChangedTimer = new DispatcherTimer(
                  TimeSpan.FromMilliseconds(250),
                  DispatcherPriority.Normal,
                  OnLayerIsDisplayedChangedTimerTick,
                  Dispatcher);
            }

            // Reposition in order to call EntityMapItem implementation
            if (e.Visibility == Visibility.Visible)
            {
                // Only views on the layer that became visible are repositioned, and this happens
                // at once rather than waiting for the timer.
                m_geographicMapCanvas.Reposition(GetViews().Where(v => v.LayerId == e.Id), false);
            }

            // Stopping before Start resets the interval. While the map engine is not loaded the
            // timer stays stopped, so no query is made.
            m_layerIsDislayedChangedTimer.Stop();

            if (m_isMapEngineLoaded)
            {
                m_layerIsDislayedChangedTimer.Start();
            }
        }

        /// <summary>
        /// Stops the timer first so Query runs once per burst of layer changes instead of every 250
        /// ms.
        /// </summary>
        private void OnLayerIsDisplayedChangedTimerTick(object sender, EventArgs e)
        {
            m_layerIsDislayedChangedTimer.Stop();
            Query();
        }

        /// <summary>
        /// Prefetch queries from all items are deduplicated in a HashSet, which relies on
        /// PrefetchQueryData equality. They are then sent in two passes. The first pass queries
        /// each Guid with an undefined type and OnlyFetchValid, only to fill the entity cache. The
        /// second pass reads each entity back from the cache and queries it again with its real
        /// type and the flags from its own prefetch query. The return values of both queries are
        /// discarded.
        /// </summary>
        private void PrefetchAllMapEntities(IList<IMapObject> items)
        {
            // Don't interefere with disposal
            if (items == null || m_disposed)
            {
                return;
            }

            // Set to hold unique queries
            var prefetchData = new HashSet<PrefetchQueryData>();
            var guids = new EntityGuidQuery();

            foreach (var item in items)
            {
                var mapObject = item;
                // An item may return null or contain null entries; both are skipped.
                var itemQueries = mapObject.Prefetch();
                if (itemQueries != null)
                {
                    foreach (var query in itemQueries)
                    {
                        if (query != null)
                        {
                            // Add simple queries by Guid with no type, no flags
                            // Check for unique values
                            prefetchData.Add(query);
                        }
                    }
                }
            }

            // This pass ignores the queries' own flags; they are used only in the second pass.
            foreach (var query in prefetchData)
            {
                // Only executing simple queries
                guids.AddQuery(query.Guid, EntityType.Undefined, ValidFlags.OnlyFetchValid);
            }

            // Query for these entities, but only refresh the cache
            _ = m_proxy.EntityManager.EntityQuery(guids);

            // A new query object keeps the first-pass entries out of the second request.
            guids = new EntityGuidQuery();

            foreach (var query in prefetchData)
            {
                // At that point, the entities should be in cache and have their type
                var entity = m_proxy.EntityManager.GetEntity<IBOEntity>(query.Guid);
                // A Guid whose entity is still not in the cache after the first pass is left out
                // of the second query.
                if (entity != null)
                {
                    guids.AddQuery(query.Guid, entity.Type, query.Flags);
                }
            }

            // We can't get all the queries in only one pass
            _ = m_proxy.EntityManager.EntityQuery(guids);
        }

        /// <summary>
        /// Hides the view's tile and notifications. It is animated into the cluster only when a
        /// cluster view is given; with null, the view itself is neither moved nor collapsed here.
        /// </summary>
        private void Clusterize(IMapObjectView view, Cluster clusterView)
        {
            HideTile(view, true);
            view.HideAllNotification();

            if (clusterView != null)
            {
                ClusterizeAnimation(view, clusterView);
            }
        }

        /// <summary>
        /// Both availability flags are reset first, so a null list leaves them disabled.
        /// IsSendToTilesControlVisible is set only after the null check and keeps its previous
        /// value on null input.
        /// </summary>
        private void CheckControlsAvailability(IEnumerable<IMapObject> mapObjects)
        {
            // Clear all controls availability
            SmartClickAvailable = false;
            SendToTilesModeAvailable = false;

            if (mapObjects == null)
            {
                return;
            }

            // Smart click needs at least one field-of-view entity that is showing its field of
            // view, and is never available in locate-me mode.
            SmartClickAvailable = !IsLocateMeMode && mapObjects.OfType<MOFieldOfViewEntity>().Any(item => item.ShowFieldOfView);

            IsSendToTilesControlVisible = !IsLocateMeMode;
            // Objects without a Link become Guid.Empty and are dropped before the entity lookup.
            // The mode is available when at least one linked entity passes
            // FilterOnlyDisplayableEntities.
            SendToTilesModeAvailable = !IsLocateMeMode && FilterOnlyDisplayableEntities(mapObjects
                .Select(x => x.Link.GetValueOrDefault(Guid.Empty))
                .Where(x => x != Guid.Empty).ToList()).Any();
        }

        private void ClusterizeAnimation(IMapObjectView toTranslate, IMapObjectView target)
        {
            // The view is animated as its own element. A view that is not a FrameworkElement
            // becomes null here and takes the branch that collapses and repositions it without
            // animation.
            ClusterizeAnimation(toTranslate, toTranslate as FrameworkElement, target);
        }

        /// <summary>
        /// Animate the item to the center of the Cluster the process has been recursive.
        /// </summary>
        /// <param name="source"> The source to animate. </param>
        /// <param name="toTranslate"> The child of source MOEntity to animate. </param>
        /// <param name="target"> The target of the animation. </param>
        private void ClusterizeAnimation(IMapObjectView source, FrameworkElement toTranslate, IMapObjectView target)
        {
            // When the target is not a Cluster or there is no element to move, the else branch
            // hides the source at once instead of animating.
            var cluster = target as Cluster;

            if (toTranslate != null && cluster != null)
            {
                // A collapsed element is already hidden, so there is nothing to animate. This also
                // stops recursion into collapsed children.
                if (toTranslate.Visibility == Visibility.Collapsed)
                {
                    return;
                }

                if (toTranslate.GetAnimationBaseValue(OpacityProperty) is DoubleAnimation clusterizeAnimation &&
                    clusterizeAnimation.Name == "ClusterizeOpacityAnimation")
                {
                    // We don't need to create a new animation if it exists already
                    return;
                }
                // We cannot animate if we don't have the geo position of one of the map objects (unknown position)
                if (cluster.DesiredPosition.IsEmpty
                    || source.DesiredPosition.IsEmpty)
                {
                    return;
                }

                // These offsets make the source's center land on the cluster's center. Example:
                // cluster MinWidth 40 and source ActualWidth 24 give deltaWidth 20 - 12 = 8; with
                // the cluster at X 300 and the source at X 100, axisX = 300 - 100 + 8 = 208.
                var deltaWidth = (cluster.MinWidth / 2) - (source.ActualWidth / 2);
                var deltaHeight = (cluster.MinHeight / 2) - (source.ActualHeight / 2);

                var axisX = cluster.DesiredPosition.X - source.DesiredPosition.X + deltaWidth;
                var axisY = cluster.DesiredPosition.Y - source.DesiredPosition.Y + deltaHeight;

                // Opacity is forced to 1 so the fade always starts from fully visible.
                toTranslate.Opacity = 1;

                // The current transform is cloned before it is wrapped in a group, so the
                // Completed handler can put it back. The clone is null when there was no
                // transform.
                var formerTransform = toTranslate.RenderTransform?.Clone();

                var translationAnimationX = new DoubleAnimation
                {
                    From = 0,
                    To = axisX,
                    Duration = new Duration(TimeSpan.FromMilliseconds(600))
                };
                var translationAnimationY = new DoubleAnimation
                {
                    From = 0,
                    To = axisY,
                    Duration = new Duration(TimeSpan.FromMilliseconds(600))
                };
                // With FillBehavior.Stop, opacity returns to its base value after 600 ms. The
                // Completed handler then collapses the element so it stays hidden.
                var opacityAnimation = new DoubleAnimation
                {
                    Name = "ClusterizeOpacityAnimation",
                    From = 1,
                    To = 0,
                    FillBehavior = FillBehavior.Stop,
                    Duration = new Duration(TimeSpan.FromMilliseconds(600))
                };

                // After the fade, the element is left collapsed with opacity 1, and the saved
                // transform replaces the group, which also removes the translation.
                opacityAnimation.Completed += (sender, args) =>
                {
                    toTranslate.Opacity = 1;
                    toTranslate.Visibility = Visibility.Collapsed;
                    toTranslate.RenderTransform = formerTransform;
                };

                // The existing transform goes first and the translation is added after it inside
                // the group, so the move is applied on top of whatever transform the element
                // already had.
                var transformGroup = new TransformGroup();
                if (toTranslate.RenderTransform != null)
                {
                    transformGroup.Children.Add(toTranslate.RenderTransform);
                }

                TranslateTransform translation = new TranslateTransform();
                transformGroup.Children.Add(translation);
                toTranslate.RenderTransform = transformGroup;
                // All three animations are capped at 20 frames per second and share the 600 ms
                // duration, so fade and move end together.
                Timeline.SetDesiredFrameRate(translationAnimationX, 20);
                Timeline.SetDesiredFrameRate(translationAnimationY, 20);
                Timeline.SetDesiredFrameRate(opacityAnimation, 20);
                toTranslate.BeginAnimation(OpacityProperty, opacityAnimation); // To prevent clicking and grid movement while animating.
                translation.BeginAnimation(TranslateTransform.XProperty, translationAnimationX);
                translation.BeginAnimation(TranslateTransform.YProperty, translationAnimationY);
                // Each child of a group is animated with the same source and target, so it moves
                // by the same offset. A collapsed child is skipped by the check at the top of the
                // method.
                if (toTranslate is IMapObjectViewGroup mapObjectViewGroup)
                {
                    // Apply all children animation to their cluster center
                    foreach (var child in mapObjectViewGroup.GetChildren())
                    {
                        ClusterizeAnimation(source, child as FrameworkElement, target);
                    }
                }
            }
            else
            {
                // Without a cluster or element, the source is hidden at once and repositioned.
                // Reposition errors are logged at debug level and swallowed so the caller
                // continues.
                source.Visibility = Visibility.Collapsed;
                try
                {
                    source.Reposition(MapEngine);
                }
                catch (Exception e)
                {
                    m_logger.TraceDebug(e, "Exception while trying to Reposition IMapObjectView");
                }
            }
        }

        /// <summary>
        /// Runs the basic prefetch and then the extended prefetch for the views. It then switches
        /// to the dispatcher to add them to the canvas.
        /// </summary>
        private async System.Threading.Tasks.Task PrefetchViewsAsync(IList<IMapObjectView> views)
        {
            if (views == null)
            {
                return;
            }

            await MapsHelper.PrefetchAsync(m_proxy, views);
            await MapsHelper.PrefetchExtendedAsync(m_proxy, views);

            Action updateUI = () =>
            {
                if (m_geographicMapCanvas != null)
                {
                    // Avoid adding new overlays after the last time we were requested (because the user has already changed the view area for example)
                    var filteredViews = new List<IMapObjectView>();
                    foreach (var view in views)
                    {
                        // A view whose Id is no longer in m_views was removed while the prefetch
                        // was awaited, so it is neither initialized nor added.
                        if (m_views.ContainsKey(view.Id))
                        {
                            filteredViews.Add(view);
                            // Each kept view is initialized with the workspace and this host
                            // before it is added to the canvas.
                            view.Initialize(m_workspace, this);
                        }
                    }

                    _ = m_geographicMapCanvas.Add(filteredViews);
                    // Raised whenever the canvas exists, even when every view was filtered out.
                    MapObjectsLoaded?.Invoke(this, EventArgs.Empty);
                }
            };

            // InvokeAsync is to make sure we do not block anything
            await Dispatcher.InvokeAsync(updateUI);
        }

        public void AddMapObjectFilter(FilterMapObjectsDelegate del)
        {
            // Adding and removing take the same lock that FilterMapObjects holds while it runs the
            // delegates, so the list is not changed during that loop.
            lock (m_filterDelegates)
            {
                m_filterDelegates.Add(del);
            }
        }

        public void RemoveMapObjectFilter(FilterMapObjectsDelegate del)
        {
            lock (m_filterDelegates)
            {
                _ = m_filterDelegates.Remove(del);
            }
        }

        /// <summary>
        /// Applies the filter chain to a snapshot of all map objects and removes those the chain
        /// did not keep. Example: 5 objects with filters keeping 3 means 2 are passed to Remove.
        /// Objects are only removed here, never added back; a null result from the chain removes
        /// nothing.
        /// </summary>
        public void ApplyMapObjectFilters()
        {
            var allItems = new List<IMapObject>(m_mapObjects.Values);

            var filteredItems = FilterMapObjects(allItems);
            if (filteredItems != null)
            {
                // Objects from the copied list that the filter chain did not keep are passed to
                // Remove.
                var hiddenObjects = allItems.Except(filteredItems).Distinct().ToList();
                if (hiddenObjects != null)
                {
                    Remove(hiddenObjects);
                }
            }
        }

        /// <summary>
        /// Delegates run in the order they were added, each receiving the previous delegate's
        /// output. With no delegates, the input list is returned unchanged.
        /// </summary>
        private IList<IMapObject> FilterMapObjects(IList<IMapObject> source)
        {
            lock (m_filterDelegates)
            {
                if (m_filterDelegates.Count > 0)
                {
                    foreach (FilterMapObjectsDelegate del in m_filterDelegates)
                    {
                        source = del(source);
                    }
                }
            }

            return source;
        }

        /// <summary>
        /// Keeps only ids whose entity is already in the workspace cache and whose type is not one
        /// of the four excluded configuration types. Ids not in the cache are dropped. Order and
        /// duplicates are kept.
        /// </summary>
        private List<Guid> FilterOnlyDisplayableEntities(List<Guid> entities)
        {
            var filteredEntities = new List<Guid>();
            foreach (var id in entities)
            {
                var entity = m_workspace.Proxy.EntityManager.GetEntity<IBOEntity>(id);
                if (entity != null
                    && entity.Type != EntityType.CustomField // CustomField
                    && entity.Type != EntityType.AccessRule // AccessRule
                    && entity.Type != EntityType.ActionConfigurationView // ActionConfigurationView
                    && entity.Type != EntityType.Customization)
                {
                    filteredEntities.Add(id);
                }
            }
            return filteredEntities;
        }

        /// <summary>
        /// A null view is ignored. Otherwise the item is closed before TileClosed is raised, and
        /// the event passes on the original sender.
        /// </summary>
        private void OnBubbleManagerTileClosed(object sender, IMapObjectView view)
        {
            if (view != null)
            {
                CloseItem(view);

                TileClosed?.Invoke(sender, EventArgs.Empty);
            }
        }

        private void OnBubbleManagerTileGotFocus(object sender, ITileState state)
        {
            // Records the tile state of the bubble that last received focus.
            DisplayedTileState = state;
        }

        /// <summary>
        /// Resolves MapId through GetMap: a found map gives its EntityGuid, otherwise the raw MapId
        /// is kept. The map reloads only when that id differs from the current one or a map service
        /// is set. Nothing happens after disposal or before the proxy and canvas exist.
        /// </summary>
        private void OnMapIdChanged()
        {
            if (m_disposed)
            {
                return;
            }

            if (this.m_proxy == null || this.m_geographicMapCanvas == null)
            {
                return;
            }

            var currentMap = GetMap(m_mapId);
            var newMap = GetMap(MapId);
            var validMapId = newMap == null ? MapId : newMap.EntityGuid;

            // The previous id is recorded even when no reload follows.
            m_previousMapId = m_mapId;
            if (newMap != null)
            {
                // The lock flags come from the new map as soon as it is found, before the reload
                // check.
                LockDisplay = newMap.LockDisplay;
                LockZoom = newMap.LockZoom;
            }

            // The reload runs when the resolved id differs from the current one, or when a map
            // service is set.
            if ((validMapId != m_mapId) || (m_mapService != null))
            {
                m_mapId = validMapId;
                // Read before CurrentMap is reassigned; it is compared later with the new map's
                // AssociatedArea.
                var previousParent = m_floorControl.ParentId;
                m_floorControl.CurrentMap = m_mapId;
                MapChanged?.Invoke(this, RequestedNavigationFromMapItem);

                // reset the flag where we check via map items
                RequestedNavigationFromMapItem = false;
                try
                {
                    // The finally block clears IsLoading even if loading the new map throws.
                    IsLoading = true;

                    // When someone follow a link from the map, we don't remember the previous view to prevent from
                    // restoring an outdate previous view.
                    // m_previousView is changed to null by default OR if the control is blocked (left CTRL key down) and the new map area is the previous one (we want to be back inside the graphical element)
                    // In case of shield map area change to a parent, the m_previousView is set to null
                    var canApplyPreviousSettings = m_previousView != null;

                    // Note: we don't use System.Windows.Input.Keyboard.Modifiers  because on Windows 2008 R2
                    // Shift key is seen a Ctrl key (Microsoft behavior), that explain why we get this state
                    // from KeyStates
                    bool isCtrlKeydown = (Keyboard.GetKeyStates(Key.LeftCtrl) & KeyStates.Down) == KeyStates.Down;
                    bool isRightCtrlKeydown = (Keyboard.GetKeyStates(Key.RightCtrl) & KeyStates.Down) == KeyStates.Down;
                    // The previous view is discarded when the pointer is not over the map controls
                    // and neither Ctrl key is down, or when it is over the controls and a Ctrl key
                    // is down or the new map's associated area is the parent being left.
                    // Otherwise, when both maps are known, the else branch decides.
                    if ((!m_geographicMapCanvas.IsMouseOverControls && !isCtrlKeydown && !isRightCtrlKeydown) ||
                          (m_geographicMapCanvas.IsMouseOverControls && (isCtrlKeydown || isRightCtrlKeydown || (newMap != null && newMap.AssociatedArea == previousParent))))
                    {
                        canApplyPreviousSettings = false;
                        m_previousView = null;
                    }
                    else if (currentMap != null && newMap != null)
                    {
                        // Double check if the previous settings are for the same geo location
                        canApplyPreviousSettings = (currentMap.GeoLocalized == newMap.GeoLocalized) && !newMap.LockDisplay;

                        if (canApplyPreviousSettings)
                        {
                            // The view is captured from the canvas before CloseCurrentMap, so it
                            // describes the map being left.
                            m_previousView = m_geographicMapCanvas.GetDefaultView();

                            if (newMap.LockZoom)
                            {
                                // With LockZoom, the saved center is kept but the area takes the
                                // size of the new map's default view.
                                m_previousView.ViewArea = GetRectCenteredOnCoords(m_previousView.ViewArea.Center, newMap.DefaultView.ViewArea);
                            }

                            if (!newMap.GeoLocalized)
                            {
                                // For a map that is not geolocalized, the saved area is converted
                                // to logical coordinates. If conversion fails, there is no
                                // previous view to restore.
                                var viewArea = CoordinateToLogical(m_previousView.ViewArea);
                                if (viewArea.HasValue)
                                {
                                    m_previousView.ViewArea = viewArea.Value;
                                }
                                else
                                {
                                    m_previousView = null;
                                }
                            }
                        }
                        else
                        {
                            m_previousView = null;
                        }
                    }

                    // Closing happens only after the previous view has been captured above.
                    CloseCurrentMap();

                    if (newMap != null)
                    {
                        // InitialViewArea applies once: its corners are passed to Load and it is
                        // then cleared, so later map changes load the map's own default view.
                        if (InitialViewArea != null)
                        {
                            var listCoords = new List<Lantedor.Geometry.Coordinate>();
                            listCoords.Add(InitialViewArea.Value.TopLeft);
                            listCoords.Add(InitialViewArea.Value.BottomRight);
                            ViewArea = InitialViewArea.GetValueOrDefault();
                            m_geographicMapCanvas.ViewArea = InitialViewArea.GetValueOrDefault();
                            m_geographicMapCanvas.Load(newMap, listCoords);
                            InitialViewArea = null;
                        }
                        else
                        {
                            m_geographicMapCanvas.Load(newMap);
                        }
                        // MapEngine is taken from the canvas after Load, so the lock settings,
                        // layers and monitoring below apply to the new engine.
                        this.MapEngine = m_geographicMapCanvas.MapEngine;

                        if (m_proxy?.ApplicationType == ApplicationType.Maps && MapEngine != null)
                        {
                            MapEngine.LockDisplay = newMap.LockDisplay;
                            MapEngine.LockZoom = newMap.LockZoom;
                        }

                        // The default map gets a fixed maximum zoom of 22; every other map uses
                        // its own MaxZoom.
                        var newMaxZoom = newMap.EntityGuid == Guids.DefaultMapId ? 22 : newMap.MaxZoom;
                        this.MaxZoomFactor = newMaxZoom;
                        m_maxZoomLevel = newMaxZoom;

                        AddLayers(MapEngine);
                        StartMonitoring();

                        Focus();

                        // A requested entity takes priority, so the previous view is restored only
                        // when none is pending.
                        if (RequestedEntity == null)
                        {
                            if (canApplyPreviousSettings)
                            {
                                ApplyPreviousView(newMap);
                            }
                        }
                    }
                }
                finally
                {
                    //unfreeze screen
                    IsLoading = false;
                }
            }
        }

        /// <summary>
        /// Brings m_currentlySelected in line with SelectedItems. Views whose UniqueId left
        /// SelectedItems are removed, and ids not already selected are added. Example: current {A,
        /// B} and SelectedItems {B, C} remove A and add C. The m_isApplyingSelection guard stops
        /// this from running while a selection is being applied.
        /// </summary>
        private void OnSelectedItemsChanged()
        {
            if (m_isApplyingSelection || m_currentlySelected == null || m_workspace == null)
            {
                return;
            }

            var viewsToRemove = new List<IMapObjectView>();
            // Starts as a copy of all requested ids; ids already selected are taken out in the
            // loop, leaving only the new ones.
            var newSelectedItems = new List<Guid>(SelectedItems);

            int currentCount = 0;

            // Earlier entries with this prefix are cleared so details from a previous selection do
            // not linger in the log.
            IO.GlogFile.ClearExtraInformationByKeyPrefix("PlatformMapHostSelectedItems");
            var mapGuild = MapId.GetDebugDisplayForEntity(false).ToString();

            foreach (var item in m_currentlySelected)
            {
                Guid itemId = item.UniqueId;
                if (!SelectedItems.Contains(itemId))
                {
                    viewsToRemove.Add(item);
                }
                if (SelectedItems.Contains(itemId))
                {
                    _ = newSelectedItems.Remove(itemId);
                    // If there is any new item that was already selected, then do NOT apply the update.
                }

                var mapObject = item.MapObject;
                if (mapObject != null)
                {
                    ++currentCount;
                    // At most 20 selected objects are logged; the D2 format numbers them 01 to 20.
                    if (currentCount <= 20)
                    {
                        try
                        {
                            GlogFile.AddExtraInformation("PlatformMapHostSelectedItems_" + currentCount, $"Item selected in map [{mapGuild}] #{currentCount:D2}", mapObject.GetDebugSummary(), "Maps");
                        }
                        catch (Exception ex)
                        {
                            m_logger.Debug?.Trace(ex);
                        }
                    }
                }
            }

            // Each removed view loses its tile and selection state and is taken out of both the
            // canvas selection and the local list before notifications are detached in one call.
            foreach (IMapObjectView view in viewsToRemove)
            {
                HideTile(view, true);
                view.IsSelected = false;
                _ = m_geographicMapCanvas?.SelectedItems?.Remove(view);
                _ = m_currentlySelected.Remove(view);
            }

            _ = m_bubbleManager?.DetachNotification(viewsToRemove);
            RefreshDisplayedContent();

            // Without the tile builder service, no new selection is applied at all, although
            // removals above have already happened.
            var service = m_workspace.Services.Get<ITileContentBuilderService>();
            if (service != null)
            {
                foreach (Guid selectedItemId in newSelectedItems)
                {
                    // Ids with no view in m_views are skipped.
                    if (m_views.TryGetValue(selectedItemId, out var viewToAdd))
                    {
                        m_currentlySelected.Add(viewToAdd);
                        _ = m_geographicMapCanvas.SelectedItems.Add(viewToAdd);

                        if (viewToAdd is EntityMapItem entityMapItem)
                        {
                            // Only entity map items with a non-empty EntityId get a tile, and only
                            // when the service builds content for it.
                            if (entityMapItem.EntityId != Guid.Empty)
                            {
                                var content = service.Build(entityMapItem.EntityId);
                                if (content != null)
                                {
                                    DisplayTile(viewToAdd, content, true);
                                }
                            }
                        }
                    }
                }
            }
        }

        private void OnIsMonitoringChanged()
        {
            if (IsMonitoring)
            {
                StartMonitoring();
            }
            else
            {
                StopMonitoring();
            }
        }

        public void UpdateEntityMonitorFilter(bool hasNewViews, List<Guid> removedEntities)
        {
            // Nothing is updated or raised while monitoring is off.
            if (IsMonitoring)
            {
                Monitoring.UpdateEntityMonitorFilter();
                RefreshEntityFilter?.Invoke(this, new RefreshEntityFilterEventArgs() { HasNewViews = hasNewViews, RemovedEntities = removedEntities });
            }
        }

        /// <summary>
        /// Update filter based on currently known map objects.
        /// </summary>
        public void UpdateEntityMonitorFilter()
        {
            // Treats all currently known views as possibly new and reports no removed entities.
            UpdateEntityMonitorFilter(true, null);
        }

        private void OnTimerInvalidateTick(object sender, EventArgs eventArgs)
        {
            // The invalidate timer is one-shot: it stops itself before querying.
            m_invalidateTimer.Stop();
            Query();
        }

        /// <summary>
        /// Resolves clicks after a short window: each tick adds 50, so on the fourth tick the total
        /// reaches 200, the timer stops and the click counts are read. A single left click takes
        /// precedence over right clicks; one right click and two right clicks each have their own
        /// handler. All counters are reset afterward, whichever case was chosen.
        /// </summary>
        private void OnTimerTick(object sender, EventArgs e)
        {
            m_milliseconds += 50;
            if (m_milliseconds >= 200)
            {
                m_timer?.Stop();

                if (m_clickCount == 1)
                {
                    // Single click
                    HandleSingleClick();
                }
                else if (m_rightClickCount == 1)
                {
                    HandleSingleRightClick();
                }
                else if (m_rightClickCount == 2)
                {
                    HandleDoubleRightClick();
                }

                m_rightClickCount = 0;
                m_clickCount = 0;
                m_milliseconds = 0;
            }
        }

        private void OnMapControlLayersReset(object sender, EventArgs e)
        {
            // Clears the local layer list when the map control resets its layers.
            m_layers.Clear();
        }

        private void OnLayersLoaded(object sender, EventArgs e)
        {
            LayersLoaded?.Invoke(this, e);
        }

        private void OnMapControlSelectionChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Map objects are reloaded only when a map is loaded. The canvas view area is then copied
        /// to ViewArea with m_ignoreEvents set, so handlers running during that assignment can tell
        /// the change is internal. An empty area is not copied, and the finally block clears the
        /// flag even on error.
        /// </summary>
        private void OnMapControlViewChanged(object sender, EventArgs e)
        {
            if (MapEngine != null && MapEngine.IsMapLoaded)
            {
                LoadMapObjectsOnViewChanged();
            }

            // We need to set the flag ignoreEvents to true to ignore the events trigerred by the internal calculation (e.g. visibility changed after global motion etc.)
            try
            {
                m_ignoreEvents = true;

                var newViewArea = m_geographicMapCanvas.ViewArea;
                if (!newViewArea.Equals(LatLngRectangle.Empty))
                {
                    ViewArea = newViewArea;
                }
            }
            finally
            {
                m_ignoreEvents = false;
            }
        }

        private void OnRefreshMapObjectsRequested(object sender, EventArgs e)
        {
            InvalidateMapObjects();
        }

        private void OnMapControlsMarginChanged(object sender, EventArgs e)
        {
            CalculateVisibleViewArea();
        }

        /// <summary>
        /// Multi-point objects are kept when they are part of m_viewArea. Point objects are
        /// projected to pixels when the engine has a geo reference, otherwise tested by latitude
        /// and longitude.
        /// </summary>
        private List<IMapObject> GetMapObjectsInView(IList<IMapObject> mapObjects)
        {
            List<IMapObject> filteredList = new List<IMapObject>();

            foreach (var mapObject in mapObjects)
            {
                if (mapObject is IMultiplePoints multiplePoints)
                {
                    if (multiplePoints.IsPartOfArea(m_viewArea))
                    {
                        filteredList.Add(mapObject);
                    }
                }
                else
                {
                    if (MapEngine?.GeoReference != null)
                    {
                        var pixelPoint = MapEngine.CoordinateToPixel(new Geometry.Coordinate(mapObject.Latitude, mapObject.Longitude));
                        if (pixelPoint != null)
                        {
                            // The corners are projected too and compared with Min and Max, so the
                            // test holds whichever way the pixel axes run. Example: corners at
                            // pixel X 400 and 100 accept a point at X 250. If any projection
                            // returns null, the object is left out.
                            var pixelPointViewAreaTopLeft = MapEngine.CoordinateToPixel(m_viewArea.TopLeft);
                            var pixelPointViewAreaBottomRight = MapEngine.CoordinateToPixel(m_viewArea.BottomRight);
                            if (pixelPointViewAreaTopLeft != null && pixelPointViewAreaBottomRight != null)
                            {
                                // Keep only map objects which are in this viewpoint.
                                if ((pixelPoint.Value.X >= Math.Min(pixelPointViewAreaTopLeft.Value.X, pixelPointViewAreaBottomRight.Value.X)) &&
                                    (pixelPoint.Value.X <= Math.Max(pixelPointViewAreaTopLeft.Value.X, pixelPointViewAreaBottomRight.Value.X)) &&
                                    (pixelPoint.Value.Y >= Math.Min(pixelPointViewAreaTopLeft.Value.Y, pixelPointViewAreaBottomRight.Value.Y)) &&
                                    (pixelPoint.Value.Y <= Math.Max(pixelPointViewAreaTopLeft.Value.Y, pixelPointViewAreaBottomRight.Value.Y)))
                                {
                                    filteredList.Add(mapObject);
                                }
                            }
                        }
                    }
                    else
                    {
                        if (m_viewArea.Contains(mapObject.Latitude, mapObject.Longitude))
                        {
                            filteredList.Add(mapObject);
                        }
                    }
                }
            }

            return filteredList;
        }

        public IList<IMapObject> GetMapObjects()
        {
            // Returns a copy of the current values, so callers can enumerate it while the
            // dictionary changes.
            return new List<IMapObject>(m_mapObjects.Values);
        }

        public IList<IMapObject> GetStaticMapObjects()
        {
            // The copy is made under the lock so it is not taken while another caller holding the
            // same lock changes the list.
            lock (m_staticMapObjects)
            {
                return new List<IMapObject>(m_staticMapObjects);
            }
        }

        public HashSet<Guid> GetMapObjectIds()
        {
            // Returns a new set built from the current keys, which callers can change without
            // touching m_mapObjects.
            return new HashSet<Guid>(m_mapObjects.Keys.ToList());
        }
    }
}
