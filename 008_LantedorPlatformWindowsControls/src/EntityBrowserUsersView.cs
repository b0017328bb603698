/*
 * Builds a hierarchical entity browser view for users and user groups, rooted at the system
 * configuration. The view browses system configuration, user group and user types and has one root
 * item wrapping the system configuration when the proxy has one. Users and user groups without
 * parents are placed directly under the system configuration. Before items are shown, a prefetch
 * climbs the user group parents level by level through asynchronous entity queries, and when an
 * entity's parents change, its browser items are moved between expanded parent items so the tree
 * follows the new parent list.
 */
namespace Lantedor.Platform.Windows.Controls
{
    using Lantedor.Collections.Generic;
    using Lantedor.Epsilon.Common.Interfaces.Workspace;
    using Lantedor.Sentinel.Common;
    using Lantedor.Sentinel.Common.DataSet.EntityQuery;
    using Lantedor.Sentinel.Common.Interfaces.ReportQuery;
    using Lantedor.Sentinel.Common.Interfaces.WFShellProxy;
    using Lantedor.Sentinel.Resources;
    using Lantedor.Synergis.Common;
    using Lantedor.Synergis.Common.Config;
    using Lantedor.Synergis.Common.Enumerations;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;

    public class EntityBrowserUsersView : EntityBrowserHierarchicalView
    {
        #region Properties

        /// <inheritdoc/>
        public override IEntityTypeCollectionData DefaultEntityTypes => new EntityTypeCollectionData
        {
            { EntityType.SystemConfiguration, Array.Empty<byte>() },
            { EntityType.UserGroup, Array.Empty<byte>() },
            { EntityType.User, Array.Empty<byte>() },
        };

        #endregion Properties

        #region Methods

        /// <inheritdoc/>
        public override IEntityTypeCollectionData ExpandEntityTypes(IEntityTypeCollectionData entityTypes)
        {
            // The system configuration type is added to whatever the base expansion returns, so
            // the root item's type is browsed whatever types the caller passed.
            var expandedEntityTypes = base.ExpandEntityTypes(entityTypes);
            expandedEntityTypes.AddRange(new EntityTypeCollectionData
            {
                { EntityType.SystemConfiguration, Array.Empty<byte> () }
            });
            return expandedEntityTypes;
        }

        /// <inheritdoc/>

        protected override List<BrowserItem> CreateRootItems()
        {
            var rootItems = new List<BrowserItem>();
            // The property pattern both null-checks and captures the value; when the proxy has no
            // system configuration, the view gets an empty root list.
            if (Proxy.EntityManager.SystemConfiguration is { } systemConfiguration)
            {
                rootItems.Add(new UsersViewSystemConfigBrowserItem(Workspace, Presenter, systemConfiguration));
            }

            return rootItems;
        }

        #region UsersViewDependencies & Overrides
        /// <inheritdoc/>
        /// <remarks>
        /// Override all user and users group to use the sub system configuration directly or the partition if explicitly assigned.
        /// </remarks>
        protected override List<Guid> GetParents(IBOEntity entity)
        {
            var type = entity.Type;
            if (type == EntityType.User || type == EntityType.UserGroup)
            {
                // A new list is built from entity.Parents so adding the system configuration GUID
                // below leaves the entity's own parent list unchanged.
                var list = new List<Guid>(entity.Parents);
                if (list.Count == 0)
                {
                    // Example: a user with no parents gets [SystemConfiguration]; a user in groups
                    // A and B keeps [A, B] and is not listed under the system configuration.
                    list.Add(Guids.SystemConfiguration);
                }

                return list;
            }

            // Every other entity type follows the base parent rules.
            return base.GetParents(entity);
        }

        /// <inheritdoc/>
        /// <remarks>
        /// Start iteration to prefetch the other user groups to be displayed in the browser as parents.
        /// The query manager was not used to ensure the Cancellation token is applied properly.
        /// </remarks>
        protected override async Task PrefetchDependencies(List<IBOEntity> entities, CancellationToken ct)
        {
            // Check for immediate cancel.
            ct.ThrowIfCancellationRequested();

            // Query direct parents.
            EntityGuidQuery entityGuidQuery;
            // Each pass queries the parents of the current GUIDs as user groups, and the returned
            // GUIDs become the next level. Example: user U in group G1, G1 in G2: pass one queries
            // G1, pass two queries G2, pass three finds no parents and breaks.
            var entityGuids = entities.Select(e => e.EntityGuid).ToList();
            while (entityGuids.Count > 0)
            {
                entityGuidQuery = new EntityGuidQuery();
                foreach (var guid in entityGuids)
                {
                    var entity = Proxy.EntityManager.GetEntity<IBOEntity>(guid);
                    // GUIDs that GetEntity cannot resolve contribute no parents to this level.
                    if (entity == null)
                    {
                        continue;
                    }

                    foreach (var parent in entity.Parents)
                    {
                        entityGuidQuery.AddQuery(
                            parent,
                            EntityType.UserGroup,
                            ValidFlags.Description | ValidFlags.Parents | ValidFlags.RelatedObject | ValidFlags.ActualState
                        );
                    }
                }

                // No parent left to query means the top of the hierarchy has been reached, which
                // is the normal end of the loop.
                if (entityGuidQuery.QueryData.Count <= 0)
                {
                    break;
                }

                var result = await Proxy.EntityManager.EntityQueryAsync(entityGuidQuery);
                // Cancellation is checked after every await so a cancelled prefetch stops before
                // querying the next level.
                ct.ThrowIfCancellationRequested();

                entityGuids = result.Results;
            }
        }

        /// <inheritdoc/>
        protected override bool UpdateItem(IBOEntity entity, EntityBrowserProvider.EntityUpdateInfo update)
        {
            // The base result is returned unchanged; the relation fix-up below runs only when the
            // update carries parents.
            var result = base.UpdateItem(entity, update);

            // Fix parents for users and user groups
            if (update.ValidFlags.HasFlag(ValidFlags.Parents))
            {
                // addList gathers every expanded browser item of each current parent; collapsed
                // parent items are not given a child here.
                var parents = GetParents(entity);
                var addList = new List<BrowserItem>();
                foreach (var parentGuid in parents)
                {
                    if (TryGetValue(parentGuid, out var parentItems))
                    {
                        foreach (var parentItem in parentItems)
                        {
                            if (parentItem.IsExpanded)
                            {
                                addList.Add(parentItem);
                            }
                        }
                    }
                }

                // Maps an expanded old parent item to the entity's item under it, so both are
                // known when the child is removed.
                var removeList = new Dictionary<BrowserItem, BrowserItem>();
                if (TryGetValue(entity.EntityGuid, out var items))
                {
                    foreach (var item in items)
                    {
                        var parentItem = item.Parent;
                        if (parentItem == null)
                        {
                            continue;
                        }

                        // A parent already holding the entity's item is still correct and needs no
                        // new child; an expanded parent no longer in the list has the item
                        // scheduled for removal. Example: parents change from {A} to {B}, both
                        // expanded: A's item goes to removeList, B stays in addList and receives a
                        // new child.
                        if (addList.Contains(parentItem))
                        {
                            addList.Remove(parentItem);
                        }
                        else if (parentItem.IsExpanded)
                        {
                            removeList.Add(parentItem, item);
                        }
                    }
                }

                foreach (var itemToAdd in addList)
                {
                    // TryGetChild prevents a second child for the same entity under one parent
                    // item.
                    if (!itemToAdd.TryGetChild(entity.EntityGuid, out var item))
                    {
                        item = Presenter.Provider.CreateBrowserItem(entity);
                        itemToAdd.AddChild(item);
                    }
                }

                foreach (var itemToRemove in removeList)
                {
                    itemToRemove.Key.RemoveChild(itemToRemove.Value);
                    // Each parent item that lost a child is reported through OnRelationRemoved
                    // after the removal.
                    OnRelationRemoved(itemToRemove.Key);
                }
            }

            return result;
        }
    }

    #endregion UsersViewDependencies & Overrides
    #endregion Methods
}
