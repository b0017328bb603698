using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Sentinel.Common.DataSet.EntityQuery;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Threading.Tasks;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// Browser for cardholders / Cardholder view
    /// </summary>
    public class EntityBrowserCardholderView : EntityBrowserHierarchicalView
    {
        #region

        /// <summary>
        /// Get the default entity type
        /// </summary>
        public override IEntityTypeCollectionData DefaultEntityTypes =>
            new EntityTypeCollectionData
            {
                { EntityType.SystemConfiguration , Array.Empty<byte>()}, { EntityType.Cardholder , Array.Empty<byte>()}, 
                { EntityType.CardholderGroup , Array.Empty<byte>()}, { EntityType.Credential , Array.Empty<byte>()}
            };
        #endregion

        /// <summary>
        /// Determines whether the cardholder can escort another.
        /// </summary>
        public bool? CanEscort { get; set; }

        /// <summary>
        /// Expand's the user requested filter from the <paramref name="entityTypes"/>
        /// to cover other needed types for this browser.
        /// </summary>
        /// <param name="entityTypes">The requested entity types.</param>
        /// <returns>The stronger types.</returns>
        public override IEntityTypeCollectionData ExpandEntityTypes(IEntityTypeCollectionData entityTypes)
        {
            var types = base.ExpandEntityTypes(entityTypes);
            // System configuration is always added because it is the single root, and entities
            // without a parent attach to it.
            types.AddRange(new EntityTypeCollectionData { { EntityType.SystemConfiguration, Array.Empty<byte>() } } );
            return types;
        }

        #region EntityBrowserHierarchicalView

        /// <summary>
        /// Creates the root entities. They are the browser item parents.
        /// </summary>
        protected override List<BrowserItem> CreateRootItems()
        {
            var entities = new List<BrowserItem>();
            var systemConfiguration = Proxy.EntityManager.SystemConfiguration;
            // With no system configuration loaded the tree has no root and stays empty.
            if (systemConfiguration != null)
                entities.Add(new CardholderViewSystemConfigBrowserItem(Workspace, Presenter, systemConfiguration));
            return entities;
        }

        /// <summary>
        /// Retrieves the children of an entity.
        /// </summary>
        /// <param name="entity">An entity.</param>
        /// <returns>A list of child entity <see cref="Guid"/>.</returns>
        protected override List<Guid> GetChildren(IBOEntity entity)
        {
            if (entity is IBOCardholder cardholder)
                return cardholder.Credentials;

            return base.GetChildren(entity);
        }

        /// <summary>
        /// Retrieve the parents of an entity.
        /// </summary>
        /// <param name="entity">An entity.</param>
        /// <returns>A list of parent entity <see cref="Guid"/>.</returns>
        protected override List<Guid> GetParents(IBOEntity entity)
        {
            switch (entity.Type)
            {
                case EntityType.Cardholder:
                case EntityType.CardholderGroup:
                {
                    var parents = new List<Guid>(entity.Parents);
                    // An entity without a parent group falls back to the system configuration root
                    // so that it is never orphaned from the tree.
                    if (parents.Count == 0)
                    {
                        parents.Add(Guids.SystemConfiguration);
                    }
                    return parents;
                }

                case EntityType.Credential:
                {
                    var parents = new List<Guid>();
                    if (entity is IBOCredential credential)
                    {
                        // An unassigned credential, whose cardholder id is empty, also falls back
                        // to the root.
                        if (credential.Cardholder != Guid.Empty)
                            parents.Add(credential.Cardholder);
                    }
                    if (parents.Count == 0)
                    {
                        parents.Add(Guids.SystemConfiguration);
                    }

                    return parents;
                }
                default:
                    return base.GetParents(entity);
            }
        }

        #endregion

        #region Prefetch

        /// <summary>
        /// Used to populate a <see cref="EntityGuidQuery"/> with the necessary information to prefetch relations on a list of <see cref="IBOEntity"/>.
        /// </summary>
        /// <param name="entities">The entities.</param>
        /// <param name="query">The query.</param>
        protected override void PopulatePrefetchQuery(List<IBOEntity> entities, EntityGuidQuery query)
        {
            // cache IBOCardholder's, IBOCardholderGroup's and IBOCredential's direct parents.
            // cache IBOCardholder's IBOCredential's children.
            base.PopulatePrefetchQuery(entities, query);
            EntityBrowserCardholderViews.PopulatePrefetchQuery(entities, query);
        }

        /// <summary>
        /// Used to prefetch the dependencies from a list of <see cref="IBOEntity"/>.
        /// </summary>
        /// <param name="entities">The entities.</param>
        /// <param name="ct">The cancellation token.</param>
        /// <returns>
        /// A task.
        /// </returns>
        protected override async Task PrefetchDependencies(List<IBOEntity> entities, CancellationToken ct)
        {
            await EntityBrowserCardholderViews.PrefetchDependencies(entities, Proxy, Dispatcher, ct);
        }
        #endregion Prefetch

        /// <summary>
        /// Updates the item with the entity's new information.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <param name="update">Information on what was updated.</param>
        /// <returns>
        /// A <c>true</c> if there can be more relations changed.
        /// </returns>
        protected override bool UpdateItem(IBOEntity entity, EntityBrowserProvider.EntityUpdateInfo update)
        {
            var result = base.UpdateItem(entity, update);

            // Gérer les updates de parents
            // Gérer si le ParentReference a changé
            if (update.ValidFlags.HasFlag(ValidFlags.ParentReference) || (update.ValidFlags.HasFlag(ValidFlags.ChildEntities) && entity.Type == EntityType.Credential))
            {
                {
                    //Get the new parents, the current parent object is not reliable
                    List<Guid> parents = GetParents(entity);
                    var parentItems = new List<BrowserItem>();

                    //Get a list of parent items that are currently expanded
                    foreach (var parent in parents)
                    {
                        // Only parents that already have items in the tree matter; unloaded or
                        // collapsed parents build their children when they are expanded.
                        if (!TryGetValue(parent, out var items))
                            continue;
                        foreach (var item in items)
                            if (item.IsExpanded)
                                parentItems.Add(item);
                    }

                    var replaceParents = new Dictionary<BrowserItem, BrowserItem>();
                    // Every current placement of the entity is compared with the new parent set; a
                    // shared parent is matched once and then removed from the list.
                    if (TryGetValue(entity.EntityGuid, out var currentItems))
                    {
                        foreach (var item in currentItems)
                        {
                            var parent = item.Parent;
                            //A parent should never be null, but if it happened we would crash
                            if (parent == null)
                                continue;

                            // An expanded parent that still appears in the new set keeps the item;
                            // what remains in the list afterwards are the new parents that still
                            // lack it.
                            if (parentItems.Contains(parent))
                            {
                                // We found a parent that is valid and expanded already
                                // Remove it to keep track of expanded nodes not containing the item anymore
                                // The node could be from the new path but not be expanded
                                parentItems.Remove(parent);
                            }
                            else if (parent.IsExpanded)
                            {
                                //The parent is not valid anymore
                                replaceParents.Add(parent, item);
                            }
                        }
                    }

                    //For new parents that are expanded we need to add the updated entity
                    foreach (var parent in parentItems)
                    {
                        //Check if the node does not exist anymore
                        if (!parent.TryGetChild(entity.EntityGuid, out var item))
                        {
                            //Node needs to be created through the Presenter to apply filtering
                            item = Presenter.Provider.CreateBrowserItem(entity);
                            // Additions are done before removals, so the entity is never absent
                            // from every expanded parent partway through the update.
                            parent.AddChild(item);
                        }
                    }

                    foreach (var parent in replaceParents)
                    {
                        parent.Key.RemoveChild(parent.Value);
                        // The parent is notified after each removal so it can update itself now
                        // that it has one child fewer.
                        OnRelationRemoved(parent.Key);
                    }
                }
            }

            return result;
        }
    }
}
