/*
 * Shows a network hierarchy with a single root: the default network named by the system
 * configuration. CreateRootItems builds that root as a DefaultNetworkBrowserItem, which expands by
 * reading the default network's HierarchicalChildren from the entity manager. After the base
 * update, UpdateItem reacts to partition or visibility-partition changes. Expanded items of the
 * changed entity re-expand, and only those under a search result do so when a filter is active.
 * Collapsed items ask their parent to update instead. PopulatePrefetchQuery asks for
 * NetworkChildren on each network entity so their children come back with the prefetch.
 */
using Lantedor.Sentinel.Common.DataSet.EntityQuery;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Windows.Controls;
using Lantedor.Windows.Data.EntityBrowser;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Lantedor.Platform.Windows.Controls;

public class EntityBrowserNetworkView : EntityBrowserHierarchicalView
{
      /// <summary>
      /// Static, so the one list behind ApplicationTypes is shared by every view, and anything
      /// added through the property is seen by all of them.
      /// </summary>
      private static readonly List<ApplicationType> s_applicationTypes = [];

      public static List<ApplicationType> ApplicationTypes => s_applicationTypes;

      /// <summary>
      /// One static collection serves as DefaultEntityTypes for every instance of this view.
      /// </summary>
      private static readonly IEntityTypeCollectionData s_entityTypes = new EntityTypeCollectionData
{
[EntityType.ManagementGateway] = [],
[EntityType.Directory] = [],
[EntityType.Role] = [],
[EntityType.Network] = [],
};

      public override IEntityTypeCollectionData DefaultEntityTypes => s_entityTypes;

      protected override bool UpdateItem(IBOEntity entity,
                EntityUpdateInfo update)
      {
            // The base result is returned whatever the partition handling below does.
            var result = base.UpdateItem(entity, update);
            if (update.ValidFlags.HasFlag(ValidFlags.Partitions) || update.ValidFlags.HasFlag(ValidFlags.VisibilityPartitions))
            {
                  // An entity with no browser item in this view needs no re-expansion.
                  if (!TryGetValue(entity.EntityGuid, out var items))
                        return result;
                  // The loop runs over a copy, so it does not depend on changes that expansion or
                  // parent updates may make to the stored item list.
                  items = new List<BrowserItem>(items);
                  foreach (var item in items)
                  {
                        // An expanded item reloads its own children, while a collapsed one has
                        // nothing loaded, so its parent updates to reflect the changed partitions.
                        if (item.IsExpanded)
                        {
                              if (!IsFiltered || EntityBrowserPresenter.IsUnderSearchResult(item))
                              {
                                    item.BeginCompleteExpand();
                              }
                        }else
                              item.Parent?.Update(); 
                  }
            }
            return result;
      }

      protected override List<BrowserItem> CreateRootItems()
      {
            var result = new List<BrowserItem>();

            var systemConfiguration = Proxy.EntityManager.SystemConfiguration;
            // Always add the default network from system configuration
            var defaultNetworkGuid = systemConfiguration.DefaultNetwork;
            var defaultNetwork = Proxy.EntityManager.GetEntity<IBONetwork>(defaultNetworkGuid);
            // If the default network cannot be resolved, the view has no roots at all.
            if (defaultNetwork != null)
            {
                  result.Add(new DefaultNetworkBrowserItem(Workspace, Presenter, defaultNetwork));
            }

            return result;
      }
      protected override void PopulatePrefetchQuery(List<IBOEntity> entities, EntityGuidQuery query)
      {
            base.PopulatePrefetchQuery(entities, query);
            foreach (var entity in entities)
            {
                  if (entity.Type == EntityType.Network)
                  {
                        // Networks get an extra NetworkChildren request on top of what the base
                        // adds for every entity.
                        query.AddQuery(entity.EntityGuid, entity.Type, ValidFlags.NetworkChildren);
                  }
            }
      }

      public sealed class DefaultNetworkBrowserItem
                : NetworkBrowserItem
      {
            public DefaultNetworkBrowserItem(
                      Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace workspace,
                      EntityBrowserPresenter presenter,
                      IBONetwork boDefaultNetwork)
                      : base(workspace, presenter, boDefaultNetwork)
            {
            }

            /// <summary>
            /// Re-reads the default network from system configuration rather than using this item's
            /// entity. The result is a completed task holding its hierarchical children, or an
            /// empty set when the network is not found.
            /// </summary>
            protected override Task<HashSet<Guid>> InternalExpandAsync(System.Threading.CancellationToken ct)
            {
                  ct.ThrowIfCancellationRequested();

                  var systemConfiguration = Proxy.EntityManager.SystemConfiguration;
                  var defaultNetworkGuid = systemConfiguration.DefaultNetwork;
                  var defaultNetwork = Proxy.EntityManager.GetEntity<IBONetwork>(defaultNetworkGuid);

                  if (defaultNetwork != null)
                  {
                        return Task.FromResult(new HashSet<Guid>(defaultNetwork.HierarchicalChildren));
                  }

                  return Task.FromResult(new HashSet<Guid>());
            }
      }
}
