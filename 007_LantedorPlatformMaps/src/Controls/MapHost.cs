/*
 * Routes data-store events, mouse input and clean-up for the map control. Logon, logoff and
 * entity-invalidation events may arrive on any thread, so they are queued on the control's
 * Dispatcher, where they reload the map, reapply view locks or update the views that need it. A
 * left or right mouse release records the position, source and button in fields and starts
 * m_timer; HandleSingleClick and HandleSingleRightClick read those same fields later. A press
 * either starts a lasso drag, which the move and release handlers grow and then resolve, or
 * toggles selection of the view hit on the topmost visible layer. Dispose(true) runs once,
 * detaching handlers before it disposes and clears the parts.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Threading;
using Lantedor.Diagnostics;
using Lantedor.Epsilon.Common.Interfaces.Pages;
using Lantedor.IO;
using Lantedor.Interop.PInvoke;
using Lantedor.Mapping.Interface;
using Lantedor.Mapping.Interface.Layers;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Platform.Interfaces.Services;
using Lantedor.Platform.Maps.ContextualActions;
using Lantedor.Platform.Maps.Controls.Menu;
using Lantedor.Platform.Maps.Items;
using Lantedor.Platform.Maps.MapObjects;
using Lantedor.Platform.Windows.Controls;
using Lantedor.Platform.Windows.Controls.Maps;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
using Lantedor.Synergis.Routables.Events;
using Lantedor.Threading.Tasks;
using Lantedor.Windows.Data.VisualTree;
using Lantedor.Workspace;
using IMapObjectView = Lantedor.Platform.Interfaces.Maps.IMapObjectView;
using IMapObject = Lantedor.Platform.Interfaces.Maps.IMapObject;
using Lantedor.Workspace.Pages;

namespace Lantedor.Platform.Maps.Controls
{
    /// <summary>
    /// Map Host UI Component, used to Set UI, limits, flow and actions (Zoom and Navigation)
    /// </summary>
    public partial class MapHost : System.Windows.Controls.UserControl, IMapHost, IMapInstance, IWorkspaceExtension, IDisposable, IMapOverlaySupport, IEventLauncherSynchronize, IMapObjectsReference
    {
        #region Events

        /// <summary>
        /// Nothing happens while no workspace is attached. The check runs on the dispatcher, so the
        /// reload happens on the control's thread whatever thread raised the event.
        /// </summary>
        private void OnProxyLoggedOn(object sender, LoggedOnEventArgs e)
        {
            if (m_workspace != null)
            {
                Action loggedOnAction = () =>
                {
                    // The null-conditional chain is read when the action runs, so if the proxy or
                    // entity manager is gone by then, for example after Dispose cleared m_proxy,
                    // the action does nothing.
                    IBOSystemConfiguration systemConfiguration = m_proxy?.EntityManager?.SystemConfiguration;
                    if (systemConfiguration != null)
                    {
                        IBORole mapManager = m_proxy.EntityManager.GetEntity<IBORole>(systemConfiguration.MapManagerId);
                        // The map is reloaded only when the configured map manager role is
                        // Activated; a missing or deactivated role leaves the current view as it
                        // is.
                        if (mapManager != null && mapManager.RunningState == RunningState.Activated)
                        {
                            OnMapIdChanged();
                        }
                    }
                };

                Dispatcher.BeginInvoke(loggedOnAction);
            }
        }

        private void OnProxyLoggedOff(object sender, LoggedOffEventArgs e)
        {
            // Closing the map and clearing m_mapId run together in one queued action, so the id
            // never reads empty while the old map is still open on the UI thread.
            Action loggedOffAction = () =>
                                     {
                                         CloseCurrentMap();
                                         m_mapId = Guid.Empty;
                                     };
            Dispatcher.BeginInvoke(loggedOffAction);
        }

        private void OnProxyEntityInvalidated(object sender, EntityInvalidatedEventArgs e)
        {
            // The views are read once, and every update in the batch is tested against this same
            // list.
            IList<IMapObjectView> views = GetViews();
            // Collects, for each update, the views whose IsUpdateRequired accepts it, so that
            // UpdateViews later gets the whole batch in one dispatcher call.
            var updates = new Dictionary<EventUpdateData, IList<IMapObjectView>>();
            bool refreshFieldOfViews = false;
            foreach (EventUpdateData data in e.Updates)
            {
                var tmpViews = new List<IMapObjectView>();
                foreach (IMapObjectView view in views)
                {
                    // Null entries in the view list are skipped.
                    if (view != null)
                    {
                        if (view.IsUpdateRequired(data))
                        {
                            tmpViews.Add(view);
                        }
                    }
                }
                // Updates that no view wants are left out, so each dictionary entry has at least
                // one view. Dictionary.Add needs distinct keys; the same data appearing twice in
                // e.Updates would raise ArgumentException.
                if (tmpViews.Count > 0)
                {
                    updates.Add(data, tmpViews);
                }

                // The lock guards m_lastUpdates, which the third test below reads and the end of
                // this block rewrites.
                lock (m_lastUpdates)
                {
                    // For f.o.v. updates.
                    if (data.EntityType == EntityType.Map && data.IsFlagSet(ValidFlags.Validated))
                    {
                        // A validated map update only sets a flag; however many of them the batch
                        // holds, the field-of-view refresh is queued once after the loop.
                        refreshFieldOfViews = true;
                    }
                    else if (data.EntityType == EntityType.Role && data.IsFlagSet(ValidFlags.RunningState))
                    {
                        // Among running-state changes, only those for the map manager role set in
                        // the system configuration are handled; other roles fall through to the
                        // history update.
                        if (data.EntityGuid == m_proxy.EntityManager.SystemConfiguration.MapManagerId)
                        {
                            IBORole mapManager = m_proxy?.EntityManager.GetEntity<IBORole>(m_proxy.EntityManager.SystemConfiguration.MapManagerId);
                            // When the map manager becomes Activated, the map is reloaded on the
                            // dispatcher, the same way as at logon.
                            if (mapManager != null && mapManager.RunningState == RunningState.Activated)
                            {
                                Action mapChangedAction = () =>
                                {
                                    OnMapIdChanged();
                                };
                                Dispatcher.BeginInvoke(mapChangedAction);
                            }
                        }
                    }
                    else if (m_lastUpdates.All(u => u.EntityType != EntityType.Role) &&
                             e.Updates.Any(u => u.EntityType == EntityType.Map && u.IsFlagSet(ValidFlags.UserModifiedInformation) && !u.IsFlagSet(ValidFlags.Validated)))
                    {
                        // Reached when none of the last two remembered updates is a role update
                        // and the batch holds a map update flagged UserModifiedInformation but not
                        // Validated. The test reads the whole batch, so it can queue one action
                        // for each update in the batch that misses the two branches above.
                        Action mapChangedAction = () =>
                                                  {
                                                      // The current map is read when the action runs, and
                                                      // only a batch that touched that map's guid leads to
                                                      // a reload.
                                                      IBOMap currentMap = GetMap();
                                                      if (currentMap != null)
                                                      {
                                                          Guid mapId = currentMap.EntityGuid;
                                                          if (e.Updates.Any(u => u.EntityGuid == mapId))
                                                          {
                                                              if (m_geographicMapCanvas != null)
                                                              {
                                                                  // The flag is set before MapId is cycled below.
                                                                  m_refreshCurrentMap = true;
                                                                  // Only a Windows application with a loaded engine
                                                                  // copies the map's lock options to the engine.
                                                                  if (m_proxy != null && m_proxy.ApplicationType == ApplicationType.Windows && MapEngine != null)
                                                                  {
                                                                      // The old LockDisplay value is kept so that its
                                                                      // change from off to on can be detected after the
                                                                      // engine is updated.
                                                                      bool previous = MapEngine.LockDisplay;
                                                                      
                                                                      MapEngine.LockDisplay = currentMap.LockDisplay;
                                                                      MapEngine.LockZoom = currentMap.LockZoom;

                                                                      if (!previous && currentMap.LockDisplay)
                                                                      {
                                                                          // Back to default view is needed because when turning on the map "lock view" option
                                                                          // the map displayed in the sdk should use the default view as active view. Below fix is
                                                                          // to prevent crashes that happen during the navigation from one point to another
                                                                          // of the view areas(ViewArea) of the map in the sdk.
                                                                          m_geographicMapCanvas.ApplyDefaultView(currentMap.DefaultView, false);
                                                                          // After the default view is applied, this return
                                                                          // skips the MapId cycle below, so the view is not
                                                                          // replaced a second time.
                                                                          return;
                                                                      }
                                                                  }

                                                                  // The canvas default view is saved first. MapId then
                                                                  // goes to Guid.Empty and back to the same id, so
                                                                  // each assignment is a real change. The saved view
                                                                  // is stored in m_previousView and applied to the
                                                                  // reloaded map.
                                                                  MapViewXml currentView = m_geographicMapCanvas.GetDefaultView();
                                                                  MapId = Guid.Empty;
                                                                  MapId = mapId;
                                                                  m_previousView = currentView;
                                                                  ApplyPreviousView(currentMap);
                                                              }
                                                          }
                                                      }
                                                  };
                        Dispatcher.BeginInvoke(mapChangedAction);
                    }                    
                    
                    // Keeps only the two latest updates, newest first; after A, B and C it holds
                    // [C, B]. The insert comes after the tests, so each update is checked against
                    // the ones that came before it.
                    m_lastUpdates.Insert(0, data);
                    if (m_lastUpdates.Count > 2)
                    {
                        m_lastUpdates.RemoveAt(m_lastUpdates.Count - 1);
                    }
                }
            }
            // The refresh is queued at Loaded priority, which WPF processes after layout and
            // render.
            if (refreshFieldOfViews)
            {
                Action refresh = () =>
                                 {
                                     InvalidateFieldOfViews();
                                     RefreshBubbles();
                                 };
                Dispatcher.BeginInvoke(refresh, DispatcherPriority.Loaded);
            }
            if (updates.Count > 0)
            {
                Action update = () =>
                                {
                                    UpdateViews(updates);
                                };
                Dispatcher.BeginInvoke(update);
            }
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Releases unmanaged resources and performs other cleanup operations before the
        /// <see cref="MapHost" /> is reclaimed by garbage collection.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // The block runs only for an explicit Dispose and only once; the finalizer's call with
            // false skips it.
            if (disposing && !m_disposed)
            {
                GlogFile.ClearExtraInformationByKeyPrefix("PlatformMapHostSelectedItems");
                // The flag is set before any clean-up, so a second call, even one made during
                // clean-up, returns at once.
                m_disposed = true;

                // Engine and proxy handlers are detached first, so no new event queues work
                // against parts that are about to be disposed.
                UnsubscribeMapEngine();
                UnsubscribeProxy();

                CloseCurrentMap();
                if (m_invalidateTimer != null)
                {
                    // Each timer's Tick handler is detached and the field cleared;
                    // OnMouseRightButtonUp checks m_timer for null afterwards.
                    m_invalidateTimer.Tick -= OnTimerInvalidateTick;
                    m_invalidateTimer = null;
                }

                if (m_layerIsDislayedChangedTimer != null)
                {
                    m_layerIsDislayedChangedTimer.Tick -= OnLayerIsDisplayedChangedTimerTick;
                    m_layerIsDislayedChangedTimer = null;
                }
                
                if (m_floorControl != null)
                {
                    // The handler is removed before Dispose, so the floor control cannot call back
                    // into this host while it tears down.
                    m_floorControl.ChangeFloorRequested -= OnFloorControlChangeFloorRequested;
                    m_floorControl.Dispose();
                    m_floorControl = null;
                }
                if (m_timer != null)
                {
                    m_timer.Tick -= OnTimerTick;
                    m_timer = null;
                }
                if (m_bubbleManager != null)
                {
                    // The bubble manager is unsubscribed and disposed, then the children of the
                    // viewbox's child are cleared when that child is a Panel.
                    UnsubscribeBubbleManager();
                    m_bubbleManager.Dispose();
                    m_bubbleManager = null;
                    (m_viewboxContainer.Child as Panel)?.Children.Clear();
                }
                UnsubscribeLayersManager();
                m_layers.Clear();
                if (m_mapMonitoring != null)
                {
                    m_mapMonitoring.Dispose();
                    m_mapMonitoring = null;
                }
                if (m_mapObjectBuilderService != null)
                {
                    m_mapObjectBuilderService.Invalidated -= OnMapObjectBuilderServiceInvalidated;
                    m_mapObjectBuilderService = null;
                }
                if (m_mapItemsDisplayOptimizer != null)
                {
                    m_mapItemsDisplayOptimizer.Dispose();
                    m_mapItemsDisplayOptimizer = null;
                }
                if (m_geographicMapCanvas != null)
                {
                    // The canvas is disposed after the optimizer, monitoring and layers that sit
                    // on it have been released.
                    UnsubscribeMapControl();
                    m_geographicMapCanvas.Dispose();
                    m_geographicMapCanvas = null;
                }
                if (m_navigationMenu != null)
                {
                    // The navigation menu is only unsubscribed here; the reference is dropped
                    // below with the other services.
                    m_navigationMenu.MapSelected -= OnNavigationMapSelected;
                }
                m_browserPopup = null;
                m_navigationMenu = null;
                m_diagnostic = null;
                m_mapService = null;
                m_mapEngine = null;
                // Actions queued earlier that run after this point see a null m_proxy; the logon
                // action's null-conditional then stops it.
                m_proxy = null;
                m_workspace = null;
                MapControlContext = null;
            }
        }

        /// <summary>
        /// Releases unmanaged resources and performs other cleanup operations before the
        /// <see cref="MapHost" /> is reclaimed by garbage collection.
        /// </summary>
        ~MapHost()
        {
            // Dispose(false) does nothing because of the guard, so the finalizer only removes the
            // instance from MemoryProfiler.
            Dispose(false);
            MemoryProfiler.RemoveInstance(this);
        }

        /// <summary>
        /// Perform dispose operations.
        /// </summary>
        public void Dispose()
        {
            // GC.SuppressFinalize is not called, so the finalizer still runs later and removes the
            // instance from MemoryProfiler.
            Dispose(true);
        }

        #endregion

        #region Dependency Properties

        /// <summary>
        /// Each static dependency property callback passes the change to the instance method of the
        /// MapHost that owns it; the pattern test ignores any other owner.
        /// </summary>
        private static void OnPropertyDisplayedTileStateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MapHost h)
            {
                h.OnDisplayedTileStateChanged();
            }
        }

        private static void OnPropertySmartClickEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MapHost h)
            {
                h.OnSmartClickEnabledChanged();
            }
        }

        private static void OnPropertyMapIdChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MapHost h)
            {
                h.OnMapIdChanged();
            }
        }

        private static void OnPropertySelectedItemsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MapHost h)
            {
                h.OnSelectedItemsChanged();
            }
        }

        private static void OnPropertyViewAreaChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MapHost h)
            {
                h.OnViewAreaChanged();
            }
        }

        private static void OnPropertyIsMonitoringChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MapHost h)
            {
                h.OnIsMonitoringChanged();
            }
        }

        /// <summary>
        /// Only LatLngRectangle values reach the instance coercion; any other value, including
        /// null, is returned unchanged.
        /// </summary>
        private static object OnPropertyViewAreaCoerceValue(DependencyObject d, object baseValue)
        {
            if (d is MapHost h && baseValue is LatLngRectangle box)
            {
                return h.OnViewAreaCoerceValue(box);
            }

            return baseValue;
        }
        
        private static void OnLockDisplayPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MapHost h)
            {
                h.OnLockDisplayChanged();
            }
        }
        private static void OnLockZoomPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MapHost h)
            {
                h.OnLockZoomChanged();
            }
        }

        #endregion

        #region Menu event Hanlders

        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "Lantedor.Platform.Resources.Provider.ResourceManager.GetString(System.String)")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        protected virtual void HandleSingleRightClick()
        {
            // With no engine, no menu is built.
            if ( m_geographicMapCanvas.MapEngine == null)
            {
                return;
            }

            // The position is the one OnMouseRightButtonUp stored on release, not the current
            // mouse position.
            Point point = m_mouseDownRightClickPosition;
            var coordinate = PixelToCoordinate(point);
            var map = GetMap();
            // With no map loaded, the context carries Guid.Empty as the map id.
            Guid mapId = map?.EntityGuid ?? Guid.Empty;
            Guid tabId = MappingHelper.GetMappingIdentifier(MapEngine);

            IContextualActionsService service = m_workspace.Services.Get<IContextualActionsService>();
            // The selected items' links become the context's entity list; items whose MapObject is
            // null or whose link is empty are dropped.
            var links = m_currentlySelected.Select(i => ((IMapObject)i.MapObject)?.Link ?? Guid.Empty).Where(g => g != Guid.Empty).ToList();
            var context = new MapContextualActionContext(this, mapId, coordinate, ViewArea, links, tabId: tabId);
            ContextMenu menu = new ContextMenu();
            // The contextual actions service supplies the first items; the entries below are added
            // after them.
            IList<MenuItem> items = service.BuildMenuItems(context);
            if (items.Count > 0)
            {
                foreach (MenuItem item in items)
                {
                    menu.Items.Add(item);
                }
            }

            if (IsPlatformIncidentsEnabled)
            {
                menu.Items.Add(new CreateIncidentMenuItem(m_workspace, coordinate));
            }
            // A map page outside locate-me mode gets the multi-monitor item, and only when more
            // than one monitor is present. Any other page, including a map page in locate-me mode,
            // can get layer selection instead.
            IPage page = m_workspace.ActiveMonitor.ActivePage as IPage;
            IMapPage mapPage = page as IMapPage;
            if (mapPage != null && !IsLocateMeMode)
            {
                if (WindowsAPI.GetMonitorCount() > 1)
                {
                    menu.Items.Add(new MultiMonitorMenuItem(mapPage));
                }
            }
            else if (page != null)
            {
                // Layer selection needs both the MapEditLayers privilege and
                // AllowLayersModification.
                if (m_workspace.Privileges.HasPrivilege(Privilege.MapEditLayers) && AllowLayersModification)
                {
                    menu.Items.Add(new SelectLayersMenuItem(this));
                }
            }
            if (m_geographicMapCanvas.DebugMode)
            {
                menu.Items.Add(new AdvancedSettingsMenuItem(this));
            }

            if (IsMiniMapEnabled && MiniMap.IsMapSupported)
            {
                MiniMapStateMenuItem miniMapStateItem = new MiniMapStateMenuItem();
                // mapPage is null when the active page is not a map page, and it is passed on as
                // it is.
                miniMapStateItem.Initialize(mapPage, MiniMap, MiniMapVisibilityChanged);
                menu.Items.Add(miniMapStateItem);
            }

            // An empty menu is never opened; a non-empty one opens at the mouse point.
            if (menu.Items.Count>0)
            {
                menu.Placement = PlacementMode.MousePoint;
                menu.IsOpen = true;
            }
        }

        /// <summary>
        /// Does nothing here; derived classes can override it.
        /// </summary>
        protected virtual void HandleDoubleRightClick()
        {
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        protected void HandleSingleClick()
        {
            // Uses the source and position that OnPreviewMouseUp stored; without a stored source
            // nothing happens.
            if (m_mouseDownLeftClickOriginalSource != null)
            {
                bool lastItemIsPolygonWithOwner = false;
                // Layer information is shown only by a tree-view engine with smart click off.
                if (MapEngine is IMapTreeView && !SmartClickToggleEnabled && !IsInSmartClickMode)
                {
                    if (m_mouseDownLeftClickOriginalSource is Polygon polygon)
                    {
                        // A polygon or rectangle whose parent shape item has a non-empty EntityId
                        // counts as an owned geofence, which blocks the layer information. Shapes
                        // whose EntityId is Guid.Empty still let it show.
                        if (polygon.Parent is PolygonShapeItem polygonShapeItem)
                        {
                            // Clicked on polygon geofence.
                            if (polygonShapeItem.EntityId != Guid.Empty)
                            {
                                lastItemIsPolygonWithOwner = true;
                            }
                        }
                    }
                    else if (m_mouseDownLeftClickOriginalSource is System.Windows.Shapes.Rectangle rectangle)
                    {
                        if (rectangle.Parent is RectangleShapeItem rectangleShapeItem)
                        {
                            //Clicked on rectangle geofence.
                            if (rectangleShapeItem.EntityId != Guid.Empty)
                            {
                                lastItemIsPolygonWithOwner = true;
                            }
                        }
                    }

                    // The click must land on bare map: not on a button, map item, owned geofence,
                    // image, text or ellipse.
                    if (!(m_mouseDownLeftClickOriginalSource is Button) && !(m_mouseDownLeftClickOriginalSource is MapItem) && !lastItemIsPolygonWithOwner
                        && !(m_mouseDownLeftClickOriginalSource is System.Windows.Controls.Image) && !(m_mouseDownLeftClickOriginalSource is TextBlock)
                        && !(m_mouseDownLeftClickOriginalSource is Ellipse) )
                    {
                        // The information is also held back while the pointer is on a
                        // field-of-view adorner, while either Shift key is down, or when the
                        // source is an icon toggle button.
                        if (GetViews().OfType<FieldOfViewMapItem>().All(i => !i.IsMouseOverAdorner) && !Keyboard.IsKeyDown(Key.LeftShift) && !Keyboard.IsKeyDown(Key.RightShift) && !(m_mouseDownLeftClickOriginalSource is IconToggleButton))
                        {
                            if (MapEngine is ILayerInteractive mapEngine)
                            {
                                // The call is not awaited, so the handler returns at once.
                                mapEngine.ShowLayerInformation(m_mouseDownLeftClickPosition).FireAndForget();
                            }
                        }
                    }
                }
            }
        }

        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            // Only left presses are counted; other buttons leave m_clickCount unchanged.
            if (e.ChangedButton == MouseButton.Left)
            {
                m_clickCount++;
            }
        }

        /// <summary>
        /// On the Preview Mouse Down
        /// </summary>
        /// <param name="e">Indicates if the left, middle or right button was pressed.</param>
        protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseDown(e);
            // Presses on the canvas's own controls are left to them, with no lasso and no change
            // of selection.
            if (m_geographicMapCanvas?.IsMouseOverControls == true)
            {
                return;
            }
            Point mousePosition = Mouse.GetPosition(this);
            DependencyObject firstHit = VisualTreeHelper.HitTest(this, mousePosition)?.VisualHit;
            if (firstHit != null)
            {
                // A hit on a button, or on anything inside one, also returns early, so the button
                // gets its click.
                if (firstHit is ButtonBase || firstHit.FindParent<ButtonBase>(true) != null)
                {
                    return;
                }
            }
            // A lasso starts in smart click or send-to-tiles mode, but never in locate-me mode.
            if ((IsInSmartClickMode || IsSendToTilesMode) && !IsLocateMeMode)
            {
                // Capturing the mouse sends the move and release events here even outside the
                // control, and Handled keeps the press away from the map.
                CaptureMouse();
                e.Handled = true;
                m_lassoMode = true;
                m_lassoInitialPosition = e.GetPosition(this);

                // The rectangle starts at zero size at the press point; OnPreviewMouseMove grows
                // it.
                LassoRectangle.Width = 0;
                LassoRectangle.Height = 0;

                Canvas.SetLeft(LassoRectangle, m_lassoInitialPosition.X);
                Canvas.SetTop(LassoRectangle, m_lassoInitialPosition.Y);

                if (IsInSmartClickMode)
                {
                    LassoRectangle.Stroke = new SolidColorBrush(Colors.Black) { Opacity = 0.7d };
                    LassoRectangle.Fill = new SolidColorBrush(Colors.Lime) { Opacity = 0.2d };
                    
                    // The cross is centered on the press point; a 20 by 20 cross pressed at (100,
                    // 50) is placed at (90, 40). In smart mode the rectangle is not shown yet,
                    // because OnPreviewMouseMove shows it only once it is large enough.
                    Canvas.SetLeft(Cross, m_lassoInitialPosition.X - (Cross.Width / 2));
                    Canvas.SetTop(Cross, m_lassoInitialPosition.Y - (Cross.Height / 2));
                }
                else
                {
                    LassoRectangle.Stroke = Brushes.DodgerBlue;
                    LassoRectangle.Fill = new SolidColorBrush(Colors.DodgerBlue) { Opacity = 0.3d };
                    // In send-to-tiles mode the rectangle is shown at once.
                    LassoRectangle.Visibility = Visibility.Visible;
                }
                
                // Send-to-tiles mode is turned off once its lasso starts, so it covers a single
                // drag.
                IsSendToTilesMode = false;
            }
            else
            {
                // Visible layers are tried from highest to lowest ZIndex of their panels, and the
                // first hit wins, so the topmost layer takes the click.
                IOrderedEnumerable<IMapLayer> layers = m_geographicMapCanvas.LayersManager.Layers.Where(l => l.Visibility == Visibility.Visible).OrderByDescending(l => Panel.GetZIndex(l.Panel));
                HitTestResult layerHit = null;
                //Loop through all layers

                foreach (IMapLayer layer in layers)
                {
                    layerHit = VisualTreeHelper.HitTest((Visual)layer, mousePosition);
                    if (layerHit != null)
                    {
                        break;
                    }
                }

                if (layerHit != null)
                {
                    IMapObjectView clickedView = null;

                    // The clicked view is either the hit visual itself or the templated parent of
                    // a hit framework element.
                    DependencyObject originalSource = layerHit.VisualHit;
                    if (originalSource is IMapObjectView)
                    {
                        clickedView = (IMapObjectView)originalSource;
                    }
                    else if (originalSource is FrameworkElement frameworkElement)
                    {
                        clickedView = frameworkElement.TemplatedParent as IMapObjectView;
                    }
                    // With the feature flag on and Ctrl+Shift+G held, the details control is shown
                    // for the clicked object. Handled is set, but the selection code below still
                    // runs for the same view.
                    if (m_mapObjectDetailsViewFeatureFlags && Keyboard.IsKeyDown(Key.LeftCtrl) && Keyboard.IsKeyDown(Key.LeftShift) && Keyboard.IsKeyDown(Key.G))
                    {
                        if (clickedView?.MapObject != null)
                        {
                            ClearSelection();
                            MapObjectDetailsCtl mapObjectDetailsCtl = new MapObjectDetailsCtl(clickedView.MapObject as MapObject, m_proxy);
                            DisplayContent(clickedView, mapObjectDetailsCtl);
                            e.Handled = true;
                        }
                    }
                    if (clickedView is IMapVisualObject)
                    {
                        // Only the left Ctrl key keeps the earlier selection; without it the
                        // selection is cleared first.
                        if (!Keyboard.IsKeyDown(Key.LeftCtrl))
                        {
                            if (SelectedItems?.Count > 0)
                            {
                                ClearSelection();
                            }
                        }
                        // A click toggles the view's selection; a tile view that is added is also
                        // selected and its content displayed.
                        if (m_geographicMapCanvas.SelectedItems.Contains(clickedView))
                        {
                            m_geographicMapCanvas.SelectedItems.Remove(clickedView);
                        }
                        else
                        {
                            m_geographicMapCanvas.SelectedItems.Add(clickedView);
                            if (clickedView is ITileMapObjectView tileMapObject)
                            {
                                this.SelectItem(tileMapObject, true);
                                var content = tileMapObject.RetrieveContent();
                                this.DisplayTile(tileMapObject, content, false);
                            }
                        }
                    }
                }
            }
            // Focus is taken so that key presses reach the map after a click.
            if (!IsKeyboardFocusWithin)
            {
                Focus();
            }
        }

        protected override void OnPreviewMouseMove(MouseEventArgs e)
        {
            base.OnPreviewMouseMove(e);

            // Outside lasso mode, moves pass through untouched.
            if (m_lassoMode)
            {
                Point currentPosition = e.GetPosition(this);

                // The rectangle spans from the anchor to the pointer in any direction; an anchor
                // of (100, 50) and a pointer at (60, 80) give left 60, top 50, width 40 and height
                // 30.
                LassoRectangle.Width = Math.Abs(m_lassoInitialPosition.X - currentPosition.X);
                LassoRectangle.Height = Math.Abs(m_lassoInitialPosition.Y - currentPosition.Y);

                Canvas.SetTop(LassoRectangle, Math.Min(currentPosition.Y, m_lassoInitialPosition.Y));
                Canvas.SetLeft(LassoRectangle, Math.Min(currentPosition.X, m_lassoInitialPosition.X));

                if (IsInSmartClickMode)
                {
                    // In smart mode the cross follows the rectangle's center.
                    Canvas.SetLeft(Cross, (Canvas.GetLeft(LassoRectangle) + (LassoRectangle.Width / 2)) - (Cross.Width / 2));
                    Canvas.SetTop(Cross, (Canvas.GetTop(LassoRectangle) + (LassoRectangle.Height / 2)) - (Cross.Height / 2));

                    // Both shapes stay collapsed while the rectangle is smaller than the cross in
                    // either dimension; a 40 by 10 rectangle with a 20 by 20 cross hides both.
                    bool smartModeRectangleIsBiggerThanCross = (LassoRectangle.Width >= Cross.Width) && (LassoRectangle.Height >= Cross.Height);
                    LassoRectangle.Visibility = smartModeRectangleIsBiggerThanCross ? Visibility.Visible : Visibility.Collapsed;
                    Cross.Visibility = smartModeRectangleIsBiggerThanCross ? Visibility.Visible : Visibility.Collapsed;
                }

                e.Handled = true;
            }
        }

        protected override void OnPreviewMouseUp(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseUp(e);
            // These fields are set for any button and are the ones HandleSingleClick reads.
            m_mouseDownLeftClickPosition = e.GetPosition(this);
            m_mouseDownLeftClickOriginalSource = e.OriginalSource;
            m_mouseDownLeftClickChangedButton = e.ChangedButton;
            // m_timer is started only when it is not already running.
            if (!m_timer.IsEnabled)
            {
                m_timer.Start();
            }

            if (m_lassoMode)
            {
                // Releasing capture and clearing the flag end the drag before the selection is
                // resolved.
                ReleaseMouseCapture();
                m_lassoMode = false;

                if (IsInSmartClickMode)
                {
                    ProcessSmartInputs();
                }
                else
                {
                    // The lasso's final bounds on the canvas become a geometry hit test, and every
                    // entity inside is displayed.
                    RectangleGeometry boundingBox = new RectangleGeometry();

                    boundingBox.Rect = new Rect(new Point(Canvas.GetLeft(LassoRectangle), Canvas.GetTop(LassoRectangle)), new Size(LassoRectangle.Width, LassoRectangle.Height));
                    HitTestParameters boundingBoxTestParameters = new GeometryHitTestParameters(boundingBox);

                    this.DisplayHitTestEntities(boundingBoxTestParameters);
                }
                e.Handled = true;
            }

            if (!IsKeyboardFocusWithin)
            {
                Focus();
            }
        }

        protected override void OnMouseRightButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseRightButtonUp(e);
            if (m_timer != null)
            {
                // Right clicks are counted only while the timer exists, which stops once Dispose
                // clears it.
                m_rightClickCount++;

                // This stored position is the one HandleSingleRightClick turns into a coordinate.
                m_mouseDownRightClickPosition = e.GetPosition(this);

                if (!GetViews().OfType<MapItem>().Any(v => v.IsMouseOverShape)) // Ignore right mouse clicks on map items to avoid crashing in GeoMap when right clicks on a map item to display context menu
                {
                    if (!m_timer.IsEnabled)
                    {
                        m_timer.Start();
                    }
                }
            }
            
            // The event is marked handled in every case, even when the timer is gone.
            e.Handled = true;
        }

        /// <summary>
        /// Applies the previous view that was put off because the map was not loaded yet.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // With no engine, the null-conditional yields null, which is not true, so nothing is
            // applied.
            if (m_applyPreviousViewOnLoaded && MapEngine?.IsMapLoaded == true)
            {
                ApplyPreviousView(GetMap(MapId));
            }
        }

        /// <summary>
        /// The container grid needs nothing more once built: the map is set up by Initialize(IWorkspace).
        /// </summary>
        private void OnInitialized(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Opens the copyright link of the map provider, when the link has one.
        /// </summary>
        private void OnCopyrightMouseUp(object sender, RoutedEventArgs e)
        {
            if (sender is System.Windows.Documents.Hyperlink link && link.NavigateUri != null)
            {
                // The link's absolute URI is passed to Process.Start, and the event is handled
                // only when a link was opened.
                System.Diagnostics.Process.Start(link.NavigateUri.AbsoluteUri);
                e.Handled = true;
            }
        }

        /// <summary>
        /// A click on the bare map, without Ctrl, ends the current selection, as a press on an item
        /// replaces it.
        /// </summary>
        private void OnMouseLeftButtonClick(object sender, MouseButtonEventArgs e)
        {
            // Only the left Ctrl key keeps the selection; a null SelectedItems compares false, so
            // nothing is cleared.
            if (!Keyboard.IsKeyDown(Key.LeftCtrl) && SelectedItems?.Count > 0)
            {
                ClearSelection();
            }
        }

        /// <summary>
        /// A right click on the bare map gives the map the keyboard focus; the contextual menu is
        /// opened by OnMouseRightButtonUp, which the event still reaches.
        /// </summary>
        private void OnMouseRightButtonClick(object sender, MouseButtonEventArgs e)
        {
            // Focus is only taken when the keyboard focus is not already inside the control.
            if (!IsKeyboardFocusWithin)
            {
                Focus();
            }
        }
        #endregion
    }
}
