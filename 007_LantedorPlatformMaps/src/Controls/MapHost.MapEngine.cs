/*
 * Connects the map host to its map engine, map-object builder service and workspace, and turns
 * their events into view changes. Initialize must run first: it wires the proxy, services, timer,
 * bubble manager, monitoring, floor control and layers, and it subscribes to the builder service.
 * Builder invalidations add, remove, re-create or refresh map object views, and they can request a
 * delayed clustered refresh on the dispatcher. Engine load and ready events apply any pending view
 * area, set the readiness flags and queue loading of map objects. The rest handles navigation,
 * overlays, display of entities in tiles or on monitors, and drag-and-drop.
 */
using Lantedor.Diagnostics;
using Lantedor.Diagnostics.Logging;
using Lantedor.Directory.Proxy.Helpers;
using Lantedor.Mapping.Interface;
using Lantedor.Mapping.Interface.Layers;
using Lantedor.Mapping.Layers;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Platform.Maps.Configuration;
using Lantedor.Platform.Maps.Controls;
using Lantedor.Platform.Maps.Helpers;
using Lantedor.Platform.Maps.Interfaces;
using Lantedor.Platform.Maps.Items;
using Lantedor.Platform.Maps.Layers;
using Lantedor.Platform.Maps.Layers.Visual;
using Lantedor.Platform.Maps.Monitoring;
using Lantedor.Platform.Tiles.Layers;
using Lantedor.Platform.Windows.Controls.Tiles;
using Lantedor.Platform.Windows.Controls.Tiles.Engines;
using Lantedor.Sentinel.Common.Interfaces;
using Lantedor.Sentinel.Common.Interfaces.Dashboard;
using Lantedor.Sentinel.Common.Interfaces.Services;
using Lantedor.Sentinel.DSProxy.Helpers;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.Services;
using Lantedor.Synergis.Routables.Actions;
using Lantedor.Synergis.Routables.Events.DoorsArea;
using Lantedor.Synergis.Windows.Data.FeatureManager;
using Lantedor.Threading.Tasks;
using Lantedor.Workspace;
using Lantedor.Workspace.Monitors;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Threading;
using Color = System.Windows.Media.Color;
using Cursor = System.Windows.Input.Cursor;
using IDataObject = System.Windows.IDataObject;
using IMapObject = Lantedor.Platform.Interfaces.Maps.IMapObject;
using IMapObjectView = Lantedor.Platform.Interfaces.Maps.IMapObjectView;

namespace Lantedor.Platform.Maps.Controls
{
	public partial class MapHost : UserControl, IMapHost, IMapInstance, IWorkspaceExtension, IDisposable, IMapOverlaySupport, IEventLauncherSynchronize, IMapObjectsReference, IComponentConnector
	{
		/// <summary>
		/// Decides whether the map is zoomed in far enough that clustering should stop. Every
		/// engine uses IsAtMaxZoomLevel except IEsriEngine, which compares against
		/// m_clusterUntilZoomLevel instead. For example, with a threshold of 15 the result is true
		/// at zoom 15 or 16 and false at zoom 14.
		/// </summary>
		private bool IsMaxZoomLevelToCluster()
		{
			bool result = IsAtMaxZoomLevel;
			if (MapEngine is IEsriEngine)
			{
				result = ((m_clusterUntilZoomLevel <= m_zoomLevel) ? true : false);
			}
			return result;
		}

		/// <summary>
		/// Applies one builder-service invalidation in four stages: added items, removed items,
		/// invalidated items and per-object updates. Nothing happens when the current map can't be
		/// resolved or the event doesn't support this host's context (map, view area, scale, page,
		/// tile state). needsRefresh collects whether a clusterable added item or any removed item
		/// lies in the view area, and it triggers one delayed re-cluster at the end.
		/// </summary>
		private async void OnMapObjectBuilderServiceInvalidated(object sender, InvalidatedEventArgs e)
		{
			global::Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOMap availableMap = GetMap(m_mapId);
			MapObjectBuilderContext context = new MapObjectBuilderContext(availableMap?.EntityGuid ?? Guid.Empty, m_viewArea, m_scaleFactor, MapControlContext?.Page, MapControlContext?.TileState);
			if (availableMap == null || !e.IsSupported(context))
			{
				return;
			}
			bool needsRefresh = false;
			IList<IMapObject> addedItems = e.AddedItems;
			if (addedItems != null && addedItems.Count > 0)
			{
				// Only the filtered items that fall inside the view area get views created and
				// clustered. All non-null items are still recorded in the object list so they can
				// be shown later.
				IList<IMapObject> nonNullItems = FilterMapObjects(addedItems);
				if (nonNullItems != null)
				{
					List<IMapObject> mapObjectsInView = GetMapObjectsInView(nonNullItems);
					m_logger.TracePerformance($"Map invalidate: {addedItems.Count} items to add, {nonNullItems.Count} after filtering, {mapObjectsInView.Count} in view area.");
					// A clusterable item in view means the clusters must be rebuilt, so the final
					// refresh handles it. In that case the alarm notification update below is
					// skipped, because the refresh sets RequestMonitoringUpdate.
					needsRefresh = mapObjectsInView.Exists((IMapObject item) => ((global::Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IMapObject)(object)item).IsClusterable);
					try
					{
						AddMapObjectsToList(nonNullItems);
						await m_mapItemsDisplayOptimizer.AddAndClusterizeItemsAsync(mapObjectsInView, CreateViews, Clusterize, ShowViews, e.ForceUpdate, IsMaxZoomLevelToCluster());
					}
					catch
					{
					}
					if (!needsRefresh)
					{
						m_mapMonitoring?.UpdateAlarmsNotifications();
					}
				}
			}
			// Removal is posted to the dispatcher and not awaited, so views disappear after this
			// handler returns. Visibility is checked now only to decide whether a refresh is
			// needed.
			IList<IMapObject> removedItems = e.RemovedItems;
			if (removedItems != null && removedItems.Count > 0)
			{
				bool removedItemVisible = GetMapObjectsInView(removedItems).Any();
				needsRefresh |= removedItemVisible;
				m_logger.TracePerformance($"Map invalidate: {removedItems.Count} items to remove. Any item in view area: {removedItemVisible}.");
				Action remove = delegate
				{
					Remove(removedItems);
				};
				base.Dispatcher.BeginInvoke(remove).Task.FireAndForget();
			}
			// Only objects already known in m_mapObjects are considered. Those that have a view
			// are invalidated in place. Those without a view are created only if they are now
			// inside the view area, for example after moving into it.
			IList<IMapObject> invalidatedItems = e.InvalidatedItems;
			if (invalidatedItems != null)
			{
				List<IMapObject> viewsToCreate = new List<IMapObject>();
				foreach (IMapObject item in from i in invalidatedItems
					where m_mapObjects.ContainsKey(((global::Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IMapObject)(object)i).Guid)
					select i)
				{
					Guid mapObjectId = ((global::Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IMapObject)(object)item).Guid;
					IMapObjectView mapObjectView = GetView(mapObjectId);
					if (mapObjectView == null)
					{
						viewsToCreate.Add(item);
					}
					else
					{
						mapObjectView.Invalidate(MapObjectValidFlags.All, true);
					}
				}
				int count = viewsToCreate.Count;
				viewsToCreate = GetMapObjectsInView(viewsToCreate);
				if (viewsToCreate.Any())
				{
					Action invalidate = delegate
					{
						int createdCount = 0;
						CreateViews(viewsToCreate);
						foreach (IMapObject createdItem in viewsToCreate)
						{
							IMapObjectView createdView = GetView(((global::Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IMapObject)(object)createdItem).Guid);
							if (createdView != null)
							{
								createdView.Invalidate(MapObjectValidFlags.All, true);
								createdCount++;
							}
						}
						m_logger.TracePerformance($"Map invalidate: {viewsToCreate.Count} views to create for items that moved into view area. {createdCount} views created.");
					};
					// Runs synchronously on the dispatcher, so the new views exist and are
					// invalidated before the per-object updates below look them up.
					base.Dispatcher.Invoke(invalidate);
				}
				else if (count > 0)
				{
					m_logger.TracePerformance($"Map invalidate: {count} invalidated views will not be created, because none are inside the view area.");
				}
			}
			IList<MapUpdate> updates = e.Updates;
			if (updates != null)
			{
				foreach (MapUpdate update in updates)
				{
					// Updates for objects without a view are ignored through the null-conditional
					// call.
					GetView(update.Id)?.Invalidate(update.Flags, update.IsLocalUpdate);
				}
			}
			if (needsRefresh)
			{
				// Posted so that the monitoring update flag and the delayed re-clustering run on
				// the dispatcher after this batch has been applied.
				Action timerAction = delegate
				{
					RequestMonitoringUpdate = true;
					InvalidateMapObjects(m_invalidateClusteredItemsDelay);
				};
				base.Dispatcher.BeginInvoke(timerAction).Task.FireAndForget();
			}
		}

		private void OnMapEngineLatencyDetected(object sender, int delay)
		{
			m_logger.TracePerformance($"Web request took {delay}ms. If you are experiencring issues, verify your network configuration, such as the web proxy.");
		}

		/// <summary>
		/// Called when the engine has finished loading. It records the engine's maximum zoom, sets
		/// the loaded flags and schedules LoadMapObjects.
		/// </summary>
		private void OnMapEngineLoaded(object sender, EventArgs e)
		{
			MapControl = m_geographicMapCanvas.m_mapCtl;
			if (MapEngine != null)
			{
				m_maxZoomLevel = MapEngine.GetMaxZoomLevel();
			}
			// A view area requested before loading is applied here, except for IEsriEngine, which
			// gets it in OnMapEngineReady instead.
			if (m_pendingViewArea.HasValue && !(MapEngine is IEsriEngine))
			{
				m_geographicMapCanvas.ViewArea = m_pendingViewArea.GetValueOrDefault();
				ViewArea = m_pendingViewArea.GetValueOrDefault();
				m_pendingViewArea = null;
			}
			m_isReady = true;
			m_isMapEngineLoaded = true;
			// MapEngineReady is raised only for a fresh load, not when the current map is being
			// refreshed. The refresh flag is then cleared so the next load raises it again.
			if (!m_refreshCurrentMap && this.MapEngineReady != null)
			{
				this.MapEngineReady(this, EventArgs.Empty);
			}
			m_refreshCurrentMap = false;
			if (MapEngine is IBeNomadEngine)
			{
				IsMapEngineReady = true;
			}
			// Loading is deferred through the dispatcher and guarded by a flag. If the flag is
			// cleared before the posted delegate runs, the object load is skipped.
			m_isMapEngineLoadedLoadMapObjectsPending = true;
			base.Dispatcher.BeginInvoke((Action)delegate
			{
				if (m_isMapEngineLoadedLoadMapObjectsPending)
				{
					LoadMapObjects();
				}
			});
		}

		/// <summary>
		/// Hit-tests every KML layer at the mouse position and passes the click to only the topmost
		/// layer that has an identifiable visual under the pointer. A layer may be listed once per
		/// visual hit, which doesn't change the result. Among hits with ZIndex 1 and 3 the layer
		/// with 3 wins, and on equal ZIndex the first one found is kept.
		/// </summary>
		private void OnMapEngineMouseUp(object sender, MapMouseEventArgs e)
		{
			List<KmlLayer> layersHit = new List<KmlLayer>();
			foreach (IMapLayer layer in from x in m_geographicMapCanvas.LayersManager.Layers
				where x is KmlLayer
				select x)
			{
				if (!(layer is KmlLayer layer2))
				{
					continue;
				}
				Point mousePosition = Mouse.GetPosition(this);
				VisualTreeHelper.HitTest((Visual)layer, layer2.HitTestFilter, delegate(HitTestResult result)
				{
					if (result.VisualHit is IVisualIdentity)
					{
						layersHit.Add(layer as KmlLayer);
					}
					return HitTestResultBehavior.Continue;
				}, new PointHitTestParameters(mousePosition));
			}
			int maxZIndex = -1;
			KmlLayer topLayer = null;
			foreach (KmlLayer layer3 in layersHit)
			{
				int layerZIndex = Panel.GetZIndex(layer3);
				if (maxZIndex < layerZIndex)
				{
					topLayer = layer3;
					maxZIndex = layerZIndex;
				}
			}
			topLayer?.PerformHitTest();
		}

		/// <summary>
		/// Marks the engine ready, then on the dispatcher applies any pending view area before
		/// optionally restoring the previous view for the current map, so the restored view is
		/// applied last.
		/// </summary>
		private void OnMapEngineReady(object sender, EventArgs e)
		{
			IsMapEngineReady = true;
			base.Dispatcher.SafeBeginInvoke((Action)delegate
			{
				if (m_pendingViewArea.HasValue)
				{
					m_geographicMapCanvas.ViewArea = m_pendingViewArea.GetValueOrDefault();
					ViewArea = m_pendingViewArea.GetValueOrDefault();
					m_pendingViewArea = null;
				}
				if (m_applyPreviousViewOnLoaded)
				{
					global::Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOMap map = GetMap(MapId);
					ApplyPreviousView(map);
				}
			});
		}

		private static void OnIsLoadingPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is MapHost instance)
			{
				instance.OnIsLoadingChanged();
			}
		}

		/// <summary>
		/// While loading, the wait cursor overrides the cursor for the whole application, not just
		/// this control. It is cleared when loading ends. Starting a load also resets both engine
		/// readiness flags, so they have to be raised again by the engine events.
		/// </summary>
		private void OnIsLoadingChanged()
		{
			Cursor cursor;
			if (!IsLoading)
			{
				cursor = null;
				Mouse.OverrideCursor = cursor;
			}
			else
			{
				cursor = Cursors.Wait;
				Mouse.OverrideCursor = cursor;
			}
			base.Cursor = cursor;
			if (IsLoading)
			{
				m_isMapEngineLoaded = false;
				IsMapEngineReady = false;
			}
		}

		/// <summary>
		/// Opens the navigation menu in a new bubble popup next to the clicked button. The menu
		/// highlights the current map, or its associated area when the map itself isn't in the
		/// menu.
		/// </summary>
		private void OnSelectMapButtonClicked(object sender, RoutedEventArgs e)
		{
			EnsureNavigationMenuIsCreated();
			if (!m_navigationMenu.SelectEntity(MapId))
			{
				global::Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOMap map = m_proxy.EntityManager.GetEntity<global::Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOMap>(MapId);
				if (map != null)
				{
					m_navigationMenu.SelectEntity(map.AssociatedArea);
				}
			}
			m_navigationMenu.Refresh();
			m_browserPopup = new global::Lantedor.Windows.Controls.BubblePopup
			{
				BubbleContent = m_navigationMenu,
				DesiredPosition = global::Lantedor.Windows.Controls.BubblePosition.Left,
				PlacementTarget = sender as UIElement,
				IsOpen = true
			};
		}

		/// <summary>
		/// Expects sender to be a Button with a ContextMenu and toggles that menu open or closed.
		/// Opening it also leaves area-zoom mode and send-to-tiles mode.
		/// </summary>
		private void OnEllipsisButtonClicked(object sender, RoutedEventArgs e)
		{
			Button ellipsisButton = sender as Button;
			ContextMenu ctxMenu = ellipsisButton.ContextMenu;
			ctxMenu.PlacementTarget = ellipsisButton;
			ctxMenu.IsOpen = !ctxMenu.IsOpen;
			ctxMenu.UpdateLayout();
			m_geographicMapCanvas.IsAreaZoomMode = false;
			IsSendToTilesMode = false;
		}

		/// <summary>
		/// Accepts a navigation selection only if the entity has its own map or one of its
		/// HierarchicalChildren has one. Otherwise the popup stays open and the current map is
		/// kept.
		/// </summary>
		private void OnNavigationMapSelected(object sender, MapEventArgs e)
		{
			bool valid = false;
			Guid selectedEntityId = e.MapId;
			global::Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOSupportMaps mapSupportEntity = m_proxy.EntityManager.GetEntity<global::Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOSupportMaps>(selectedEntityId);
			if (mapSupportEntity != null)
			{
				if (mapSupportEntity.Map != Guid.Empty)
				{
					valid = true;
				}
				else
				{
					List<Guid> descendants = mapSupportEntity.HierarchicalChildren;
					// The children are prefetched before the loop reads each one from the entity
					// manager.
					PrefetchHelper.PrefetchEntitiesStandard(m_proxy, descendants, ValidFlags.EntityMinimal);
					foreach (Guid childId in descendants)
					{
						global::Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOSupportMaps childMapSupportEntity = m_proxy.EntityManager.GetEntity<global::Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOSupportMaps>(childId);
						if (childMapSupportEntity != null && childMapSupportEntity.Map != Guid.Empty)
						{
							valid = true;
							break;
						}
					}
				}
			}
			if (valid)
			{
				m_browserPopup.IsOpen = false;
				SelectMap(e.MapId);
			}
		}

		/// <summary>
		/// Adds an element above the map. A null element, a missing canvas or a duplicate is only
		/// logged at debug level and is not added.
		/// </summary>
		public void AddTopOverlay(UIElement element)
		{
			if (element == null || m_geographicMapCanvas == null)
			{
				m_logger?.TraceDebug("Cannot add overlay element. Host or element is null.");
			}
			else if (m_geographicMapCanvas.ExtraTopMapOverlayControls.Contains(element))
			{
				m_logger?.TraceDebug("Cannot add overlay element, it is already in the top overlays.");
			}
			else
			{
				m_geographicMapCanvas.ExtraTopMapOverlayControls.Add(element);
			}
		}

		/// <summary>
		/// Mirror of AddTopOverlay: elements that are null or not present are logged and ignored.
		/// </summary>
		public void RemoveTopOverlay(UIElement element)
		{
			if (element == null || m_geographicMapCanvas == null)
			{
				m_logger?.TraceDebug("Cannot remove overlay element. Host or element is null.");
			}
			else if (!m_geographicMapCanvas.ExtraTopMapOverlayControls.Contains(element))
			{
				m_logger?.TraceDebug("Cannot remove overlay element, it is not in the top overlays.");
			}
			else
			{
				m_geographicMapCanvas.ExtraTopMapOverlayControls.Remove(element);
			}
		}

		/// <summary>
		/// Does nothing once the host is disposed. The order matters: the canvas must be
		/// initialized before SubscribeMapControl and before MapEngine is read to set m_isReady,
		/// and monitoring must be started before the floor control receives Monitoring.
		/// </summary>
		public void Initialize(Lantedor.Workspace.IWorkspace workspace)
		{
			if (m_disposed)
			{
				return;
			}
			m_workspace = (global::Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace)workspace;
			m_proxy = m_workspace.Proxy;
			SubscribeProxy();
			InitializeWorkspaceConverter("MapIdOrAreaIdToImageConverter");
			InitializeWorkspaceConverter("MapIdOrAreaIdToNameConverter");
			// The standard-license flag comes from a feature availability check on a fixed feature
			// identifier.
			m_isStandardLicense = FeatureAvailabilityManager.Instance.IsAvailable(new[] { "39889E92-6622-44E2-B08D-3D7C3FC50D03" });
			if (m_mapService == null)
			{
				m_mapService = ((Lantedor.Workspace.IWorkspace)m_workspace).Services.Get<IMapService>();
			}
			// The 50 ms timer is only created and hooked up here, not started.
			m_timer = new DispatcherTimer();
			m_timer.Tick += OnTimerTick;
			m_timer.Interval = TimeSpan.FromMilliseconds(50);
			m_mapObjectBuilderService = ((Lantedor.Workspace.IWorkspace)m_workspace).Services.Get<IMapObjectBuilderService>();
			if (m_mapObjectBuilderService != null)
			{
				m_mapObjectBuilderService.Invalidated += OnMapObjectBuilderServiceInvalidated;
			}
			m_geographicMapCanvas.Initialize(m_workspace);
			SubscribeMapControl();
			IMapEngine mapEngine = m_geographicMapCanvas.MapEngine;
			m_isReady = mapEngine != null;
			m_bubbleManager = new BubbleManager();
			m_bubbleManager.Initialize(m_workspace);
			SubscribeBubbleManager();
			if (AllowMapSelection)
			{
				EnsureNavigationMenuIsCreated();
			}
			IsDashboardMap = ((Lantedor.Workspace.IWorkspace)m_workspace)?.ActiveMonitor?.ActivePage is IDashboardPage;
			if (IsDashboardMap)
			{
				IsNavigationControlVisible = false;
			}
			m_mapMonitoring = new global::Lantedor.Platform.Maps.Monitoring.MapMonitoring();
			m_mapMonitoring.Initialize((Lantedor.Workspace.IWorkspace)m_workspace);
			StartMonitoring();
			m_floorControl.Initialize(m_workspace, Monitoring);
			m_floorControl.ChangeFloorRequested += OnFloorControlChangeFloorRequested;
			// Ties the floor control's visibility to IsNavigationControlVisible, which dashboard
			// maps have just set to false.
			Binding floorControlVisibilityBinding = new Binding
			{
				Source = this,
				Path = new PropertyPath(IsNavigationControlVisibleProperty.Name),
				Converter = new BooleanToVisibilityConverter()
			};
			m_floorControl.SetBinding(UIElement.VisibilityProperty, floorControlVisibilityBinding);
			// Layers are added before the layer manager is subscribed, so adding them raises no
			// layer-manager events on this host.
			AddLayers();
			SubscribeLayersManager();
		}

		private void OnFloorControlChangeFloorRequested(object sender, Guid guid)
		{
			MapId = guid;
		}

		public void ApplyDefaultView(MapViewXml defaultView, bool isPreviousView = false)
		{
			if (m_geographicMapCanvas != null)
			{
				m_geographicMapCanvas.ApplyDefaultView(defaultView, isPreviousView);
			}
		}

		/// <summary>
		/// A null filter is passed on as null. Otherwise only ShapeItem views are kept, so a filter
		/// of three views containing one ShapeItem becomes a one-item list, and a filter with no
		/// shapes becomes an empty list.
		/// </summary>
		public void InvalidateFieldsOfView(List<IMapObjectView> shapesFilter = null)
		{
			List<ShapeItem> shapeItems = ((shapesFilter != null) ? shapesFilter.OfType<ShapeItem>().ToList() : null);
			InvalidateFieldOfViews(shapeItems);
		}

		public void DisplayEntity(Guid entityId)
		{
			DisplayEntities(new List<Guid> { entityId });
		}

		/// <summary>
		/// Targets the given monitor only if it exists and is active or has a visible window.
		/// Monitor 0, an unknown monitor, or an inactive monitor with a hidden window falls back to
		/// the local display path.
		/// </summary>
		public void DisplayEntity(Guid entityId, int monitorId)
		{
			bool foundDashboard = false;
			foreach (IMonitor monitor in ((Lantedor.Workspace.IWorkspace)m_workspace).Monitors)
			{
				if (monitor.LogicalId == monitorId)
				{
					if (!monitor.IsActive && monitor.Window.Visibility != Visibility.Visible)
					{
						break;
					}
					foundDashboard = true;
					break;
				}
			}
			if (monitorId == 0 || !foundDashboard)
			{
				DisplayEntity(entityId);
			}
			else
			{
				DisplayEntities(new List<Guid> { entityId }, monitorId);
			}
		}

		/// <summary>
		/// Shows entities through the page service, preferring tiles. Nothing is displayed for a
		/// null or empty list, when OnBeginDrag returns true, or without the ChangeTileContext
		/// privilege. OnEndDrag always runs in the finally block.
		/// </summary>
		public void DisplayEntities(IList<Guid> entities, bool displayInNewTask = false)
		{
			if (entities == null || entities.Count == 0)
			{
				return;
			}
			try
			{
				if (OnBeginDrag() || !m_workspace.Privileges.HasPrivilege(Privilege.ChangeTileContext))
				{
					return;
				}
				IPageService pageService = ((Lantedor.Workspace.IWorkspace)m_workspace).Services.Get<IPageService>();
				if (pageService != null)
				{
					// Entity, map, camera and asset data is prefetched before the page service
					// receives the list.
					PrefetchHelper.PrefetchEntitiesStandard(m_workspace.Proxy, entities, ValidFlags.Id | ValidFlags.Entity | ValidFlags.Map | ValidFlags.Camera | ValidFlags.Asset);
					if (displayInNewTask)
					{
						OnEndDrag();
					}
					pageService.DisplayEntities(entities, preferTiles: true, null, displayInNewTask, applyDisplayDelta: false);
				}
			}
			finally
			{
				OnEndDrag();
			}
		}

		/// <summary>
		/// When allowRemoteMonitor is set and monitorId isn't one of this workspace's monitors, the
		/// monitor entity is queried from the server and a display-entity action is launched on it.
		/// This path returns whether or not the monitor is found. Local monitors go through the
		/// page service and need the ChangeTileContext privilege.
		/// </summary>
		public void DisplayEntities(IList<Guid> entities, int monitorId, bool displayInNewTask = false, bool allowRemoteMonitor = false)
		{
			if (entities == null || entities.Count == 0 || m_workspace == null)
			{
				return;
			}
			try
			{
				if (OnBeginDrag())
				{
					return;
				}
				if (allowRemoteMonitor)
				{
					IEnumerable<int> monitorIds = ((Lantedor.Workspace.IWorkspace)m_workspace).Monitors.Select((IMonitor m) => m.LogicalId);
					if (!monitorIds.Contains(monitorId))
					{
						global::Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOMonitor remoteMonitor = m_proxy?.EntityManager.GetEntity<global::Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOMonitor>(monitorId, EntityType.Monitor, forceServerQuery: true);
						if (remoteMonitor != null)
						{
							SecurityDeskAction displayEntityAction = (SecurityDeskAction)ActionHelper.CreateActionDisplayEntity(m_proxy, remoteMonitor.EntityGuid.ObjectToList(), entities, interactive: true);
							IActionService service = ((Lantedor.Workspace.IWorkspace)m_workspace).Services.Get<IActionService>();
							if (service != null && service.CanExecute(displayEntityAction))
							{
								service.LaunchAction(displayEntityAction);
							}
						}
						else
						{
							m_logger.TraceInformation($"Failed to display entity because remote monitor {monitorId} was not found.");
						}
						return;
					}
				}
				if (m_workspace.Privileges.HasPrivilege(Privilege.ChangeTileContext))
				{
					IPageService pageService = ((Lantedor.Workspace.IWorkspace)m_workspace).Services.Get<IPageService>();
					if (pageService != null)
					{
						PrefetchHelper.PrefetchEntitiesStandard(m_workspace.Proxy, entities, ValidFlags.Id | ValidFlags.Entity | ValidFlags.Map | ValidFlags.Camera | ValidFlags.Asset);
						pageService.DisplayEntities(entities, displayInNewTask: displayInNewTask, preferTiles: true, monitorId: monitorId, applyDisplayDelta: false);
					}
				}
			}
			finally
			{
				OnEndDrag();
			}
		}

		/// <summary>
		/// Paints this control into the drawing context through a VisualBrush, stretched to the
		/// requested size at the origin.
		/// </summary>
		public void DrawToImage(DrawingContext dc, Size size)
		{
			Size sz = new Size(base.ActualWidth, base.ActualHeight);
			if (!sz.IsEmpty)
			{
				VisualBrush vb = new VisualBrush(this);
				dc.DrawRectangle(vb, null, new Rect(default(Point), size));
			}
		}

		/// <summary>
		/// Returns NaN when no map engine is loaded. Otherwise the scale comes from the engine at
		/// the latitude of Center.
		/// </summary>
		public double GetScaleFactor(double latitude)
		{
			IMapEngine mapEngine = MapEngine;
			if (mapEngine == null)
			{
				return double.NaN;
			}
			return mapEngine.GetScale(Center.Latitude);
		}

		public bool IsMouseOverNotification(IMapObjectView view)
		{
			return m_bubbleManager.IsMouseOverNotificationBubble(view);
		}

		/// <summary>
		/// Guid.Empty means no default system map is set, and the current MapId is kept.
		/// </summary>
		public void LoadDefaultSystemMap()
		{
			Guid defaultSystemMap = MapsHelper.GetDefaultSystemMap(m_proxy);
			if (defaultSystemMap != Guid.Empty)
			{
				MapId = defaultSystemMap;
			}
		}

		/// <summary>
		/// The user's DefaultMapId may name an area or a map. For an area, the area's Map is
		/// loaded. Otherwise the id is used as a map id directly, and MapId changes only if that
		/// map exists.
		/// </summary>
		public void LoadDefaultUserMap()
		{
			global::Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOUser user = m_proxy.EntityManager.CurrentUser;
			if (user != null)
			{
				global::Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOArea area = m_proxy.EntityManager.GetEntity<global::Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOArea>(user.DefaultMapId);
				global::Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOMap map = m_proxy.EntityManager.GetEntity<global::Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOMap>((area != null) ? ((global::Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOSupportMaps)(object)area).Map : user.DefaultMapId);
				if (map != null)
				{
					MapId = map.EntityGuid;
				}
			}
		}

		/// <summary>
		/// Returns silently when there is no layer manager or the FOV layer doesn't implement
		/// IFieldOfViewLayer. A null filter is forwarded unchanged.
		/// </summary>
		public void InvalidateFieldOfViews(List<ShapeItem> shapesFilter = null)
		{
			Lantedor.Mapping.Layers.LayerManager layerManager = LayerManager;
			if (layerManager == null || !(layerManager.GetLayer(DefaultMapLayers.FovId) is IFieldOfViewLayer fovLayer))
			{
				return;
			}
			fovLayer.InvalidateFieldOfViews(shapesFilter);
		}

		/// <summary>
		/// Ignores a drag that starts within 300 ms of the previous one; for example, a second drag
		/// 200 ms later returns None. The timestamp is updated before the drag starts, OnEndDrag
		/// always runs, and errors are logged and reported as None.
		/// </summary>
		public DragDropEffects PerformDrag(DependencyObject dragSource, object data, DragDropEffects allowedEffects)
		{
			if (m_lastDrag != DateTime.MinValue && DateTime.Now - m_lastDrag < TimeSpan.FromMilliseconds(300.0))
			{
				return DragDropEffects.None;
			}
			m_lastDrag = DateTime.Now;
			try
			{
				m_logger.TraceInformation("Dragging " + (data as DataObject).GetData(typeof(Guid))?.ToString());
				if (!OnBeginDrag())
				{
					return DragDrop.DoDragDrop(dragSource, data, allowedEffects);
				}
			}
			catch (Exception exception)
			{
				m_logger.TraceError(exception, "Failed during drag'n'drop operation");
			}
			finally
			{
				OnEndDrag();
			}
			return DragDropEffects.None;
		}
	}
}
