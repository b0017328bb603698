namespace Lantedor.Platform.Maps.Logic.Cluster
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Threading;

    using Lantedor.Collections.Generic;
    using Lantedor.Mapping.Interface;
    using Lantedor.Mapping.Interface.Layers;
    using Lantedor.Platform.Configuration;
    using Lantedor.Platform.Interfaces.Maps;
    using Lantedor.Platform.Maps.Controls;
    using Lantedor.Platform.Maps.Items;
    using Lantedor.Platform.Maps.MapObjects;
    using Lantedor.Threading.Tasks;
    using IMapObjectView = Lantedor.Platform.Interfaces.Maps.IMapObjectView;

    /// <summary>
    /// Class used to update the marker display on the top of a layer
    /// </summary>
    public class MapItemsDisplayOptimizer : Disposable
    {
        private readonly ConcurrentDictionary<Guid, IMapObjectView> m_views;

        private GeographicMapCanvas m_mapCanvas;

        private IMapObjectsReference m_mapObjectsReference;

        private Dispatcher Dispatcher => m_mapCanvas?.Dispatcher;

        /// <summary>
        /// Initializes a new instance of the <see cref="MapItemsDisplayOptimizer" /> class.
        /// </summary>
        /// <param name="mapCanvas">The map canvas.</param>
        /// <param name="views">The views.</param>
        /// <param name="reference">The reference.</param>
        public MapItemsDisplayOptimizer(GeographicMapCanvas mapCanvas, ConcurrentDictionary<Guid, IMapObjectView> views, IMapObjectsReference reference = null)
        {
            m_views = views;
            m_mapCanvas = mapCanvas;
            m_mapObjectsReference = reference;
        }

        /// <summary>
        /// Clusterize items and add them to the map display.
        /// </summary>
        /// <param name="items">The items.</param>
        /// <param name="createViewsAction">Action to be executed to create the map object views</param>
        /// <param name="clusterizeAction">Action to be executed when an object is clustered or declustered.</param>
        /// <param name="showViewsAction">Action to be excecuted when a view is enabled.</param>
        /// <param name="isEnabled">Is clusterization enabled.</param>
        /// <param name="isAtMaxZoomLevel">Is the current zoom level the maximum zoom level</param>
        /// <param name="includesAllItems">True if <paramref name="items"/> includes all items in the map</param>
        /// <param name="token">Cancellation Token.</param>
        public async Task<bool> AddAndClusterizeItemsAsync(
            IList<IMapObject> items,
            Action<IList<IMapObject>> createViewsAction,
            Action<IMapObjectView, Items.Cluster> clusterizeAction,
            Action<IMapObjectView, IMapObject> showViewsAction,
            bool isEnabled,
            bool isAtMaxZoomLevel,
            bool includesAllItems = true,
            CancellationToken token = default)
        {
            if (m_mapCanvas is null)
            {
                return false;
            }

            var clusterizingMap = m_mapCanvas.CurrentMap;
            // A set removes duplicates when the full object list is merged in below.
            var itemsToClusterize = new HashSet<IMapObject>(items);

            //// items is a subset of all items OR we just want to add more items without updating the existing ones because it has already been done, in that case we have to include the other items as well.
            if (includesAllItems)
            {
                var allMapObjects = m_mapObjectsReference?.GetStaticMapObjects();
                if (allMapObjects != null)
                {
                    itemsToClusterize.AddRange(allMapObjects);
                }
            }

            // Nothing to place on the map; no UI work is queued and false is returned.
            if (!itemsToClusterize.Any())
            {
                return false;
            }

            var clusterItems = (IEnumerable<IMapObject>)itemsToClusterize;

            // Clusterize map objects
            var shouldClusterize = isEnabled && m_mapCanvas.LayersManager?.GetLayer(new Guid("{6ED1310F-A602-4C29-92DB-34FA69FAB725}"))?.Visibility == Visibility.Visible;
            if (!isAtMaxZoomLevel && shouldClusterize)
            {
                // Clustering runs on a worker thread and only over items whose layer panel is
                // visible, so items on hidden layers are never clustered.
                var filteredItems = FilterItems(itemsToClusterize);
                clusterItems = await Task.Run(() => ClusteringHandler.Clusterize(Dispatcher, filteredItems, m_mapCanvas?.MapEngine, token));
            }

            if (token.IsCancellationRequested)
            {
                return false;
            }

            // The map may have been disposed or switched while clustering ran off the UI thread;
            // results computed for the old map must not be applied.
            if (m_mapCanvas is null || clusterizingMap != m_mapCanvas.CurrentMap)
            {
                return false;
            }

            var clusteredItems = new Dictionary<IMapObjectView, MOCluster>();
            var newItems = new List<IMapObject>();
            var clustersToReposition = new List<IMapObject>();
            var allMapObjectsIds = m_mapObjectsReference?.GetMapObjectIds();
            // Snapshot taken before any view is created, so it holds every existing cluster view
            // and every view whose object is no longer in the reference; all of them are removed
            // later only when includesAllItems is true.
            List<IMapObjectView> viewsToRemove = m_views.Values.Where(x => x is Items.Cluster || (allMapObjectsIds != null && !allMapObjectsIds.Contains(x.UniqueId))).ToList();

            // First, we need to handle new map objects
            // Then, we clusterize (or declusterize) them
            clusterItems.ForEach(x =>
            {
                if (!m_views.ContainsKey(x.Guid))
                {
                    newItems.Add(x);
                }

                if (x is MOCluster cluster)
                {
                    clustersToReposition.Add(cluster);
                    foreach (var item in cluster.Items)
                    {
                        if (m_views.TryGetValue(item.Guid, out var itemView))
                        {
                            itemView.IsClustered = true;

                            if (itemView.MapObject != null)
                            {
                                itemView.MapObject.ClusterId = cluster.Guid;
                            }

                            if (!clusteredItems.ContainsKey(itemView))
                            {
                                clusteredItems.Add(itemView, cluster);
                            }
                            else
                            {
                                // An item that appears in more than one cluster keeps the last
                                // cluster seen.
                                clusteredItems[itemView] = cluster;
                            }
                        }
                    }
                }
            });

            // The work is posted without awaiting, so true means the update was queued, not that
            // it has been applied.
            TaskEx.FireAndForget(Dispatcher.BeginInvoke(new Action(() =>
            {
                if (m_mapCanvas is null)
                {
                    return;
                }

                // We wrap this up in a Dispatcher.BeginInvoke because deleting, adding and repositioning items must be done on the UI thread.
                if (!token.IsCancellationRequested && clusterizingMap == m_mapCanvas.CurrentMap)
                {
                    var clusteredItemGuids = clusteredItems.Keys.Select(item => item.UniqueId);
                    var visibleItems = itemsToClusterize.Where(item => !clusteredItemGuids.Contains(item.Guid));
                    // When clustering is off or the zoom is at maximum, the unclustered item list is
                    // passed so every view is marked as unclustered here.
                    ShowViewAreaItems(visibleItems, showViewsAction, clusterItems);

                    createViewsAction.Invoke(newItems);

                    // Views are created before repositioning because RepositionViews only finds
                    // items that already have an entry in the views dictionary.
                    RepositionViews(newItems);

                    RepositionViews(clustersToReposition);

                    if (includesAllItems /*i.e. items have all the items that the map has*/)
                    {
                        // Remove any old views that should not be visible in the map anymore
                        foreach (var view in viewsToRemove)
                        {
                            // The view leaves the dictionary before it is detached and disposed so
                            // no other pass looks it up while it is being torn down.
                            m_views.TryRemove(view.UniqueId, out _);
                            clusterizeAction?.Invoke(view, null);
                            m_mapCanvas.Remove(view);
                            if (view is IDisposable disposable)
                            {
                                disposable.Dispose();
                            }
                        }
                    }

                    // Display clustered items, if any (all items could have been deleted)
                    clusteredItems.ForEach(x =>
                    {
                        // The cluster view is looked up after createViewsAction, so a cluster
                        // created in this same pass is found; if none exists the item is passed
                        // with a null cluster.
                        m_views.TryGetValue(x.Value.Guid, out var itemView);
                        clusterizeAction?.Invoke(x.Key, itemView as Items.Cluster);
                    });
                }
            })).Task);

            return true;
        }

        /// <summary>
        /// Returns an empty list when there is no layers manager, which leaves nothing to cluster.
        /// </summary>
        private IList<IMapObject> FilterItems(IEnumerable<IMapObject> items)
        {
            var filtered = new List<IMapObject>();
            if (m_mapCanvas?.LayersManager != null)
            {
                foreach (var item in items)
                {
                    if (m_mapCanvas.LayersManager.GetLayer(item.LayerId)?.Panel?.Visibility == Visibility.Visible)
                    {
                        filtered.Add(item);
                    }
                }
            }

            return filtered;
        }

        private void RepositionViews(IEnumerable<IMapObject> items)
        {
            if (m_mapCanvas.MapEngine is not null)
            {
                var views = new List<IMapObjectView>(items.Count());
                foreach (var item in items)
                {
                    if (m_views.TryGetValue(item.Guid, out var view))
                    {
                        views.Add(view);
                    }
                }

                // Initial bounds calculation.
                // There is no previous bounds information
                // since those items are not on the map.
                m_mapCanvas.Reposition(views, false);
            }
        }

        /// <summary>
        /// Returns true when at least one view in the view area was shown by showViewsAction; the
        /// only caller ignores the result.
        /// </summary>
        private bool ShowViewAreaItems(IEnumerable<IMapObject> items, Action<IMapObjectView, IMapObject> showViewsAction, IEnumerable<IMapObject> clusterItems)
        {
            var somethingHasBecomeVisible = false;

            // First, ensure every item is visible handled right
            items.ForEach(x =>
            {
                // Make sure the object is actually on the map
                if (m_views.TryGetValue(x.Guid, out var itemView))
                {
                    // We already know that the item is still visible, now check if it is a disabled cluster
                    if (clusterItems.Contains(x))
                    {
                        // The item is its own entry in the clustered list, so it is not inside any
                        // cluster and must be shown as a single marker.
                        itemView.IsClustered = false;

                        //// Deselect cluster as object is not in cluster anymore
                        if (itemView.MapObject != null)
                        {
                            itemView.MapObject.ClusterId = Guid.Empty;
                        }
                    }

                    // clusterItems is the clusterized list of items.  If the MO was in a cluster and no longer is, then it is visible...
                    if (!itemView.IsClustered)
                    {
                        // showViewsAction is called only on the change from not visible to
                        // visible; ApplyVisibility runs for every unclustered item either way.
                        if (itemView.InViewArea && itemView.Visibility != Visibility.Visible)
                        {
                            somethingHasBecomeVisible = true;
                            showViewsAction.Invoke(itemView, x);
                        }

                        itemView.ApplyVisibility();
                    }
                }
            });

            return somethingHasBecomeVisible;
        }

        /// <summary>
        /// Clean ressources.
        /// </summary>
        protected override void OnDispose()
        {
            // Clearing the canvas makes later calls and pending UI actions return early, since
            // both check it for null.
            m_mapCanvas = null;
            base.OnDispose();
        }
    }
}
