/*
 * Handles lasso hit testing that sends the entities under the lasso to tiles. It also attaches and
 * detaches the host's handlers on the map canvas, map engine, proxy, bubble manager and layer
 * manager. It pushes selection and event updates to views, derives the send-to-tiles, area-zoom
 * and smart-click modes from toolbar buttons and modifier keys, and clamps the view area when zoom
 * or display is locked. Each Unsubscribe method removes exactly the handlers its Subscribe partner
 * adds, using the current field or property value. Unsubscribe must therefore run before that
 * value is replaced, or the handlers stay attached to the old object.
 */
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Geometry;
using Lantedor.Mapping;
using Lantedor.Mapping.Engine;
using Lantedor.Mapping.Interface;
using Lantedor.Mapping.Interface.Layers;
using Lantedor.Platform.BusinessObjects;
using Lantedor.Platform.Common;
using Lantedor.Platform.Common.Enumerations;
using Lantedor.Platform.Common.Interfaces;
using Lantedor.Platform.Configuration;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Platform.Maps.Controls;
using Lantedor.Platform.Maps.Extensions;
using Lantedor.Platform.Maps.ItemBubble;
using Lantedor.Platform.Maps.ItemBubble.ContactBubble;
using Lantedor.Platform.Maps.Items;
using Lantedor.Platform.Maps.Layers;
using Lantedor.Platform.Maps.MapObjects;
using Lantedor.Platform.Monitoring;
using Lantedor.Platform.Resources;
using Lantedor.Platform.Resources.Provider;
using Lantedor.Platform.Tiles;
using Lantedor.Platform.Windows.Extensions;
using static Lantedor.Sentinel.Common.Enumerations.Images;
using Lantedor.Shared.IntrusionDetection;
using Lantedor.Shared.IntrusionDetection.Routables.BusinessEntities;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
using Lantedor.Synergis.Common.Interfaces.Tiles;
using Lantedor.Synergis.Routables.Events;
using Lantedor.Synergis.Windows.Data.Converters;
using Lantedor.VideoSurveillance.Common;
using Lantedor.VideoSurveillance.Data.VideoSupport;
using Lantedor.VideoSurveillance.Tiles.MapTile;
using Lantedor.Windows.Controls;
using Lantedor.Workspace;
using Lantedor.Workspace.Interfaces;
using Lantedor.Workspace.Options;
using GMap.NET.GlobalElements;
using GMap.NET.WindowsPresentation;
using Newtonsoft.Json;
using SharpKml.Base;
using SharpKml.Dom;
using SharpKml.Engine;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Device.Location;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using IMapObject = Lantedor.Platform.Interfaces.Maps.IMapObject;
using IMapObjectView = Lantedor.Platform.Interfaces.Maps.IMapObjectView;
using Image = System.Windows.Controls.Image;

namespace Lantedor.Platform.Maps.Controls
{
    public partial class MapHost : UserControl, IMapHost, IMapInstance, IMapOverlaySupport, IEventLauncherSynchronize, IMapObjectsReference, IWorkspaceExtension, IDisposable
    {
        /// <summary>
        /// Signature for a filter that takes a list of map objects and returns the list to keep.
        /// </summary>
        public delegate IList<IMapObject> FilterMapObjectsDelegate(IList<IMapObject> source);

        /// <summary>
        /// Walks every visual under the hit-test geometry and collects entity ids into itemsHit and
        /// layout ids into layoutsHit, each without duplicates. It then hides and resets the lasso
        /// and reads the smart-click options from the workspace "Map" options. Plain entities are
        /// displayed in one batch, and each layout is displayed by its own call.
        /// </summary>
        private void DisplayHitTestEntities(HitTestParameters hitTestGeometry)
        {
            List<Guid> itemsHit = new List<Guid>();
            List<Guid> layoutsHit = new List<Guid>();
            VisualTreeHelper.HitTest(this, null, delegate (HitTestResult result)
            {
                // FindAncestor climbs from the hit visual to its owning MapItem, so a hit on any
                // child element counts for the item; hidden items are ignored.
                MapItem mapItem = (result.VisualHit as FrameworkElement)?.FindAncestor<MapItem>();
                if (mapItem != null && mapItem.IsVisible)
                {
                    // Every entity in a hit cluster is taken, with no check against the lasso
                    // bounds; only single items are tested by their center below.
                    if (mapItem is Cluster)
                    {
                        Cluster cluster = mapItem as Cluster;
                        // Plain entities with a null Link are dropped, and ids already in itemsHit
                        // are skipped; layouts are excluded here and collected on their own below.
                        itemsHit.AddRange(from x in (from i in cluster.Items.OfType<MOEntity>()
                                                     where !(i is MOTileLayout)
                                                     select i).Where(delegate (MOEntity x)
                                                     {
                                                         if (x.Link.HasValue)
                                                         {
                                                             // Link is known to have a value here, so
                                                             // GetValueOrDefault just compares the two ids.
                                                             return itemsHit.All((Guid elem) => ((Guid?)elem).GetValueOrDefault() != ((Guid?)x.Link).GetValueOrDefault());
                                                         }
                                                         return false;
                                                     })
                                          select x.Link.Value);
                        // Cluster layouts with a Link go to layoutsHit unless their id is already
                        // there.
                        layoutsHit.AddRange(from x in (from i in cluster.Items.OfType<MOTileLayout>()
                                                       where i.Link.HasValue
                                                       select i).Where((MOTileLayout x) => layoutsHit.All((Guid g) => !x.Link.HasValue || g != x.Link.Value))
                                            select x.Link.Value);
                    }
                    else if (mapItem.MapObject is MOEntity entity)
                    {
                        // A null Link becomes Guid.Empty, which the next check skips.
                        Guid entityId = ((Guid?)entity.Link).GetValueOrDefault();
                        if (entityId != Guid.Empty)
                        {
                            // The item's center comes from its Canvas position plus half its
                            // rendered size; Left 100 and ActualWidth 20 give X 110.
                            Point point = new Point(Canvas.GetLeft(mapItem) + mapItem.ActualWidth / 2.0, Canvas.GetTop(mapItem) + mapItem.ActualHeight / 2.0);
                            // The item counts only when its center lies inside the lasso, edges
                            // included; with lasso Left 50 and width 60, X 110 is inside and 111
                            // is not.
                            if (point.X >= Canvas.GetLeft(LassoRectangle) && point.X <= Canvas.GetLeft(LassoRectangle) + LassoRectangle.ActualWidth && point.Y >= Canvas.GetTop(LassoRectangle) && point.Y <= Canvas.GetTop(LassoRectangle) + LassoRectangle.ActualHeight)
                            {
                                // A layout goes only to layoutsHit, even when it is already
                                // listed there, so its id is never added to itemsHit.
                                if (entity is MOTileLayout)
                                {
                                    if (layoutsHit.All((Guid x) => x != entityId))
                                    {
                                        layoutsHit.Add(entityId);
                                    }
                                }
                                else if (itemsHit.All((Guid x) => x != entityId))
                                {
                                    itemsHit.Add(entityId);
                                }
                            }
                        }
                    }
                }
                return HitTestResultBehavior.Continue;
            }, hitTestGeometry);
            // The lasso is cleared before the workspace check, so it disappears even when there is
            // no workspace to display into.
            LassoRectangle.Visibility = Visibility.Collapsed;
            LassoRectangle.Height = 0.0;
            LassoRectangle.Width = 0.0;
            if (m_workspace == null)
            {
                return;
            }
            // These defaults stay when the option is missing or its text does not parse.
            MapEntityAction ctrlClickAction = MapEntityAction.DisplayOnTileCurrentMonitor;
            int monitorId = 0;
            IOptionsExtension mapOptions = ((Lantedor.Workspace.IWorkspace)m_workspace).Options["Map"];
            // The option is parsed from its ToString text, so any value whose text names a
            // MapEntityAction is accepted.
            if (mapOptions != null && ((IDependencyPropertyContainer)mapOptions)["MapEntityActionOnSmartClick"] != null && Enum.TryParse<MapEntityAction>(((IDependencyPropertyContainer)mapOptions)["MapEntityActionOnSmartClick"].ToString(), out MapEntityAction action))
            {
                ctrlClickAction = action;
            }
            if (mapOptions != null && ((IDependencyPropertyContainer)mapOptions)["MapEntityActionMonitorIdOnSmartClick"] != null && int.TryParse(((IDependencyPropertyContainer)mapOptions)["MapEntityActionMonitorIdOnSmartClick"].ToString(), out int parsedMonitorId))
            {
                monitorId = parsedMonitorId;
            }
            // Only DisplayOnTileOtherMonitor sets this flag; every other action is passed on as
            // the current monitor.
            bool displayOnOtherMonitor = ctrlClickAction == MapEntityAction.DisplayOnTileOtherMonitor;
            if (itemsHit.Count > 0)
            {
                // Plain entities are filtered to the displayable ones and sent together with false
                // as the third argument; layouts below pass true.
                List<Guid> displayableEntities = FilterOnlyDisplayableEntities(itemsHit);
                DisplayEntities(displayableEntities, monitorId, false, displayOnOtherMonitor);
            }
            // With no layouts hit there is nothing left to display.
            if (layoutsHit.Count <= 0)
            {
                return;
            }
            foreach (Guid item in layoutsHit)
            {
                DisplayEntities(new List<Guid>
                {
                    item
                }, monitorId, true, displayOnOtherMonitor);
            }
        }

        private void RefreshDisplayedContent()
        {
            // A tile state is exposed only when exactly one entry is monitored; with zero or
            // several entries DisplayedTileState becomes null.
            DisplayedTileState = ((m_currentlyMonitoring.Count == 1) ? Enumerable.FirstOrDefault(m_currentlyMonitoring).Value : null);
        }

        /// <summary>
        /// Does nothing until the engine is loaded and GetViews returns a list; the flag is passed
        /// through to the canvas unchanged.
        /// </summary>
        private void RepositionViews(bool onlyVisibleViews)
        {
            if (MapEngine != null)
            {
                IList<IMapObjectView> views = GetViews();
                if (views != null)
                {
                    m_geographicMapCanvas.Reposition(views, onlyVisibleViews);
                }
            }
        }

        /// <summary>
        /// Runs the entity lookup on the thread pool and resolves an entity to the map it refers
        /// to; when GetEntity returns null the id is returned as given.
        /// </summary>
        private Task<Guid> RetrieveMapIdAsync(Guid mapId)
        {
            return Task.Run(delegate
            {
                IBOSupportMaps entity = m_proxy.EntityManager.GetEntity<IBOSupportMaps>(mapId);
                return (entity == null) ? mapId : entity.Map;
            });
        }

        /// <summary>
        /// Despite its name, this also detaches the monitor when IsMonitoring is false, so it can
        /// be called after any change of that property.
        /// </summary>
        private void StartMonitoring()
        {
            if (m_mapMonitoring != null)
            {
                if (IsMonitoring)
                {
                    m_mapMonitoring.Host = this;
                }
                else
                {
                    m_mapMonitoring.Host = null;
                }
            }
        }

        /// <summary>
        /// Detaches the monitor unconditionally, whatever the value of IsMonitoring.
        /// </summary>
        private void StopMonitoring()
        {
            if (m_mapMonitoring != null)
            {
                m_mapMonitoring.Host = null;
            }
        }

        private void SubscribeMapControl()
        {
            if (m_geographicMapCanvas != null)
            {
                m_geographicMapCanvas.LayersReset += OnMapControlLayersReset;
                m_geographicMapCanvas.LayersLoaded += OnLayersLoaded;
                m_geographicMapCanvas.MapEngineLoaded += OnMapEngineLoaded;
                m_geographicMapCanvas.SelectionChanged += OnMapControlSelectionChanged;
                m_geographicMapCanvas.ViewChanged += OnMapControlViewChanged;
                m_geographicMapCanvas.RefreshMapObjectsRequested += OnRefreshMapObjectsRequested;
                m_geographicMapCanvas.ControlsMarginChanged += OnMapControlsMarginChanged;
            }
        }

        private void UnsubscribeMapControl()
        {
            if (m_geographicMapCanvas != null)
            {
                m_geographicMapCanvas.LayersReset -= OnMapControlLayersReset;
                m_geographicMapCanvas.LayersLoaded -= OnLayersLoaded;
                m_geographicMapCanvas.MapEngineLoaded -= OnMapEngineLoaded;
                m_geographicMapCanvas.SelectionChanged -= OnMapControlSelectionChanged;
                m_geographicMapCanvas.ViewChanged -= OnMapControlViewChanged;
                m_geographicMapCanvas.RefreshMapObjectsRequested -= OnRefreshMapObjectsRequested;
                m_geographicMapCanvas.ControlsMarginChanged -= OnMapControlsMarginChanged;
            }
        }

        /// <summary>
        /// Latency notifications are wired only when the engine also implements
        /// IMapProviderSupport; the matching unsubscribe applies the same test.
        /// </summary>
        private void SubscribeMapEngine()
        {
            if (MapEngine != null)
            {
                MapEngine.Ready += OnMapEngineReady;
                MapEngine.MouseUp += OnMapEngineMouseUp;
                if (MapEngine is IMapProviderSupport mapProviderSupport)
                {
                    mapProviderSupport.LatencyDetected += OnMapEngineLatencyDetected;
                }
            }
        }

        private void UnsubscribeMapEngine()
        {
            if (MapEngine != null)
            {
                MapEngine.Ready -= OnMapEngineReady;
                MapEngine.MouseUp -= OnMapEngineMouseUp;
                if (MapEngine is IMapProviderSupport mapProviderSupport)
                {
                    mapProviderSupport.LatencyDetected -= OnMapEngineLatencyDetected;
                }
            }
        }

        /// <summary>
        /// Invalidation is watched on the proxy's EntityManager, so the proxy must already have its
        /// entity manager when this runs.
        /// </summary>
        private void SubscribeProxy()
        {
            if (m_proxy != null)
            {
                m_proxy.EntityManager.EntityInvalidated += OnProxyEntityInvalidated;
                m_proxy.LoggedOff += OnProxyLoggedOff;
                m_proxy.LoggedOn += OnProxyLoggedOn;
            }
        }

        private void UnsubscribeProxy()
        {
            if (m_proxy != null)
            {
                m_proxy.EntityManager.EntityInvalidated -= OnProxyEntityInvalidated;
                m_proxy.LoggedOff -= OnProxyLoggedOff;
                m_proxy.LoggedOn -= OnProxyLoggedOn;
            }
        }

        private void SubscribeBubbleManager()
        {
            if (m_bubbleManager != null)
            {
                m_bubbleManager.TileClosed += OnBubbleManagerTileClosed;
                m_bubbleManager.TileGotFocus += OnBubbleManagerTileGotFocus;
            }
        }

        private void UnsubscribeBubbleManager()
        {
            if (m_bubbleManager != null)
            {
                m_bubbleManager.TileClosed -= OnBubbleManagerTileClosed;
                m_bubbleManager.TileGotFocus -= OnBubbleManagerTileGotFocus;
            }
        }

        private void SubscribeLayersManager()
        {
            if (LayerManager != null)
            {
                LayerManager.LayerIsDisplayedChanged += OnLayerIsDisplayedChanged;
            }
        }

        private void UnsubscribeLayersManager()
        {
            if (LayerManager != null)
            {
                LayerManager.LayerIsDisplayedChanged -= OnLayerIsDisplayedChanged;
            }
        }

        /// <summary>
        /// Builds the id list from the non-null selected views and assigns it to SelectedItems with
        /// m_isApplyingSelection raised, so handlers can tell this change came from here. The
        /// finally block lowers the flag even if the assignment throws. Alarm notifications are
        /// refreshed afterwards, and the same list instance is returned.
        /// </summary>
        private List<Guid> SynchronizeSelection()
        {
            List<Guid> selectedIds = new List<Guid>();
            foreach (IMapObjectView currentlySelected in m_currentlySelected)
            {
                if (currentlySelected != null)
                {
                    selectedIds.Add(currentlySelected.UniqueId);
                }
            }
            try
            {
                m_isApplyingSelection = true;
                SelectedItems = selectedIds;
            }
            finally
            {
                m_isApplyingSelection = false;
            }
            if (m_mapMonitoring != null)
            {
                m_mapMonitoring.UpdateAlarmsNotifications();
            }
            return selectedIds;
        }

        /// <summary>
        /// Applies each event update to every view listed for it; entries with a null key or a null
        /// view list are skipped.
        /// </summary>
        private void UpdateViews(IDictionary<EventUpdateData, IList<IMapObjectView>> updates)
        {
            foreach (KeyValuePair<EventUpdateData, IList<IMapObjectView>> update in updates)
            {
                EventUpdateData key = update.Key;
                IList<IMapObjectView> value = update.Value;
                if (key != null && value != null)
                {
                    foreach (IMapObjectView item in value)
                    {
                        item.Update(key);
                    }
                }
            }
        }

        /// <summary>
        /// Deselects the view, stops monitoring it (refreshing the displayed tile state only when
        /// it was monitored), then removes it from the selection.
        /// </summary>
        private void HideTileUpdateContent(IMapObjectView view)
        {
            view.IsSelected = false;
            if (m_currentlyMonitoring.ContainsKey(view.UniqueId))
            {
                m_currentlyMonitoring.TryRemove(view.UniqueId, out ITileState _);
                RefreshDisplayedContent();
            }
            RemoveSelection(new List<IMapObjectView>
            {
                view
            });
        }

        /// <summary>
        /// FindResource throws when the key is absent; a resource that is not a WorkspaceConverter
        /// is left untouched.
        /// </summary>
        private void InitializeWorkspaceConverter(string key)
        {
            (FindResource(key) as WorkspaceConverter)?.Initialize(m_workspace);
        }

        /// <summary>
        /// The menu is created and wired once; later calls reuse it, so its MapSelected handler is
        /// never attached twice.
        /// </summary>
        private void EnsureNavigationMenuIsCreated()
        {
            if (m_navigationMenu == null)
            {
                m_navigationMenu = new NavigationMenu();
                m_navigationMenu.Initialize(m_workspace);
                m_navigationMenu.MapSelected += OnNavigationMapSelected;
            }
        }

        /// <summary>
        /// m_refreshCurrentMap is set before the property changes so the change handler sees it.
        /// SetCurrentValue keeps any binding on MapIdProperty, and SelectedMapChanged fires after
        /// the new id is in place.
        /// </summary>
        private void SelectMap(Guid entityId)
        {
            m_refreshCurrentMap = true;
            SetCurrentValue(MapIdProperty, entityId);
            this.SelectedMapChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The menu item's Tag holds a Shape name, parsed without regard to case; on success the
        /// item gets a 16-pixel gray icon of that shape.
        /// </summary>
        private void MenuItem_Initialized(object sender, EventArgs e)
        {
            MenuItem menuItem = sender as MenuItem;
            if (Enum<Shape>.TryParse(menuItem.Tag.ToString(), true, out Shape shape))
            {
                menuItem.Icon = new Image
                {
                    Source = ShapeProvider.GetImageSource(shape, 16.0, Brushes.Gray)
                };
            }
        }

        /// <summary>
        /// Sets a one-shot flag that UpdateModeState consumes on entering the mode.
        /// </summary>
        private void OnSendToTilesModeClicked(object sender, RoutedEventArgs e)
        {
            m_sendToTilesButtonWasPressed = true;
            UpdateModeState();
        }

        /// <summary>
        /// Sets a one-shot flag that UpdateModeState consumes on entering area zoom.
        /// </summary>
        private void OnZoomAreaModeClicked(object sender, RoutedEventArgs e)
        {
            m_areaZoomButtonWasPressed = true;
            UpdateModeState();
        }

        /// <summary>
        /// Modes are chosen in priority order: send-to-tiles (button or Alt), then area zoom
        /// (button or Ctrl), then smart click. With Alt and Ctrl both held, only send-to-tiles is
        /// entered. Entering either of the first two turns the smart-click toggle off and leaves
        /// IsInSmartClickMode unchanged. Send-to-tiles does not clear a pending area-zoom press, so
        /// that press is consumed on a later call.
        /// </summary>
        private void UpdateModeState()
        {
            if (m_geographicMapCanvas != null)
            {
                IsSendToTilesMode = (m_sendToTilesButtonWasPressed || Keyboard.IsKeyDown(Key.LeftAlt) || Keyboard.IsKeyDown(Key.RightAlt));
                if (IsSendToTilesMode)
                {
                    m_sendToTilesButtonWasPressed = false;
                    m_geographicMapCanvas.IsAreaZoomMode = false;
                    SmartClickToggleEnabled = false;
                    return;
                }
                m_geographicMapCanvas.IsAreaZoomMode = (m_areaZoomButtonWasPressed || Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl));
                if (m_geographicMapCanvas.IsAreaZoomMode)
                {
                    m_areaZoomButtonWasPressed = false;
                    SmartClickToggleEnabled = false;
                }
                else
                {
                    // Smart click needs SmartClickAvailable, plus either the toggle or Shift held
                    // outside locate-me mode.
                    IsInSmartClickMode = SmartClickAvailable && (SmartClickToggleEnabled || ((Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift)) && !IsLocateMeMode && !Keyboard.IsKeyDown(Key.LeftCtrl)));
                }
            }
        }

        /// <summary>
        /// The context menu gets the host as its DataContext so its bindings resolve against the
        /// host.
        /// </summary>
        private void OnContextMenuLoaded(object sender, RoutedEventArgs e)
        {
            (sender as System.Windows.Controls.ContextMenu).DataContext = this;
        }

        /// <summary>
        /// Any key press closes the context menu.
        /// </summary>
        private void OnContextMenuKeyDown(object sender, KeyEventArgs e)
        {
            (sender as System.Windows.Controls.ContextMenu).IsOpen = false;
        }

        /// <summary>
        /// Coerces requested view areas only while zoom or display is locked and the canvas, proxy
        /// and engine all exist; otherwise the request passes through. The base area is the map
        /// entity's default view, falling back to the engine's GetViewArea(true) when that is
        /// empty. LockDisplay wins over LockZoom and pins the base area itself. LockZoom alone
        /// keeps the base area's size around the requested center. The result is finally adjusted
        /// by the canvas.
        /// </summary>
        private LatLngRectangle OnViewAreaCoerceValue(LatLngRectangle viewArea)
        {
            bool isMapLockEnabled = LockZoom || LockDisplay;
            if (m_geographicMapCanvas != null && m_workspace?.Proxy != null && MapEngine != null && isMapLockEnabled)
            {
                IBOMap entity = m_workspace.Proxy.EntityManager.GetEntity<IBOMap>(m_mapId);
                if (entity != null)
                {
                    LatLngRectangle defaultViewArea = entity.DefaultView.ViewArea;
                    if (defaultViewArea == LatLngRectangle.Empty)
                    {
                        defaultViewArea = MapEngine.GetViewArea(true);
                    }
                    if (defaultViewArea != LatLngRectangle.Empty)
                    {
                        Coordinate center = viewArea.Center;
                        LatLngRectangle lockedViewArea = LockDisplay ? defaultViewArea : GetRectCenteredOnCoords(center, defaultViewArea);
                        return m_geographicMapCanvas.ComputeAdjustedViewArea(lockedViewArea, false);
                    }
                }
            }
            return viewArea;
        }
    }
}
