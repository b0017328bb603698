using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Sentinel.Common.DataSet.EntityQuery;
using Lantedor.Sentinel.Common.Interfaces.ReportQuery;
using Lantedor.Sentinel.DSProxy;
using Lantedor.Sentinel.DSProxy.Helpers;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Threading.Tasks;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// Class that represents a partition item
    /// </summary>
    public class AccessiblePartitionBrowserItem : AccessibleBrowserItem
    {
        #region Constructors

        /// <summary>
        /// The constructor populating all mandatory fields and also displaying what is required from the user
        /// </summary>
        /// <param name="workspace">Workspace</param>
        /// <param name="presenter">Browser presenter</param>
        /// <param name="boEntity">Entity's BusinessObject</param>
        /// <param name="privilegedEntity">Privileged version of Business Object</param>
        public AccessiblePartitionBrowserItem(IWorkspace workspace, EntityBrowserPresenter presenter, IBOEntity boEntity, IBOPrivilegedEntity privilegedEntity)
            : base(workspace, presenter, boEntity, privilegedEntity)
        {
        }

        #endregion Constructors

        #region Public Properties

        /// <summary>
        /// Returns whether it is a partition item. True in this case.
        /// </summary>
        public override bool IsPartition => true;

        #endregion Public Properties

        #region Protected Methods

        /// <summary>
        /// Query the database to retrieve the child entities.
        /// </summary>
        /// <param name="ct">The asynchronous operation cancellation token</param>
        /// <returns>List of unique identifiers for the child entities.</returns>
        protected override async Task<HashSet<Guid> > InternalExpandAsync(CancellationToken ct)
        {
            // Cancellation is checked before the partition lookup so that a collapsed or refreshed
            // tree does not start a query it no longer needs.
            ct.ThrowIfCancellationRequested();
            // Child partitions are resolved against the privileged entity, so the set can differ
            // from what the plain entity would show for the same partition.
            var childPartitions = PartitionHelper.GetChildPartitions(Proxy, m_boEntity, PrivilegedEntity);

            // The set doubles as the return value; duplicate child ids collapse here, and an empty
            // child list yields an empty set and an empty query.
            HashSet<Guid> partitions = new HashSet<Guid>();
            EntityGuidQuery query = new EntityGuidQuery();
            foreach (Guid child in childPartitions)
            {
                partitions.Add(child);
                // Each child is requested with its type, child list and state so that expanding it
                // later can read its children from the cache instead of waiting on another round
                // trip.
                query.AddQuery(child, EntityType.Partition, ValidFlags.EntityType | ValidFlags.ChildEntities | ValidFlags.State);
            }

            // The query result is not read; the call is awaited only so the children are cached
            // before the caller builds items from the returned ids.
            await Proxy.EntityManager.EntityQueryAsync(query);
            // Checked again after the await because the query can outlast a cancel issued while it
            // ran.
            ct.ThrowIfCancellationRequested();

            return partitions;
        }

        #endregion Protected Methods
    }

    /// <summary>
    /// A partition item that is always typed as a partition and always sorts ahead of its siblings
    /// on a page.
    /// </summary>
    public class AccessibleRootPartitionBrowserItem : AccessiblePartitionBrowserItem
    {
        #region Constructors

        /// <summary>
        /// The constructor populating all mandatory fields and also displaying what is required from the user
        /// </summary>
        /// <param name="workspace">Workspace</param>
        /// <param name="presenter">Browser presenter</param>
        /// <param name="boEntity">Entity's BusinessObject</param>
        /// <param name="privilegedEntity">Privileged version of Business Object</param>
        public AccessibleRootPartitionBrowserItem(IWorkspace workspace, EntityBrowserPresenter presenter, IBOEntity boEntity, IBOPrivilegedEntity privilegedEntity)
            : base(workspace, presenter, boEntity, privilegedEntity)
        {
        }

        #endregion Constructors

        #region

        /// <summary>
        /// Gets the entity type of the item, which is always a partition.
        /// </summary>
        public override EntityType Type => EntityType.Partition;

        /// <summary>
        /// Root unique id is each page query order by unique id, forcing it to be the first.
        /// </summary>
        protected override string UniqueIdentifier => " 0001 " + base.UniqueIdentifier;

        #endregion

        /// <summary>
        /// Updates the icons.
        /// </summary>
        public override void UpdateIcon()
        {
            // The icon is fixed to the small partition image, whatever the underlying entity's own
            // type would give.
            Icon = ImageProvider.GetImageSource(EntityType.Partition.GetSmallImage());
        }
    }

    /// <summary>
    /// Browser for cardholders / Cardholder view
    /// </summary>
    public sealed class EntityBrowserCardholderPartitionView : EntityBrowserPartitionView
    {
        /// <summary>
        /// All entities that could be selected (somewhat twisted because of <see cref="EntityBrowserCardholderPartitionView"/> entity types building...)
        /// </summary>
        private readonly IEntityTypeCollectionData m_SelectableEntityTypes = new EntityTypeCollectionData
        {
            { EntityType.Cardholder, Array.Empty<byte>() },
            { EntityType.CardholderGroup, Array.Empty<byte>() },
            { EntityType.Credential, Array.Empty<byte>() }
        };

        #region

        /// <summary>
        /// Get the default entity type
        /// </summary>
        public override IEntityTypeCollectionData DefaultEntityTypes =>
            new EntityTypeCollectionData
            {
                { EntityType.SystemConfiguration , Array.Empty<byte>()},
                { EntityType.Partition , Array.Empty<byte>()},
                { EntityType.Cardholder , Array.Empty<byte>()}, 
                { EntityType.CardholderGroup , Array.Empty<byte>()}, 
                { EntityType.Credential , Array.Empty<byte>()}
            };
        #endregion

        /// <summary>
        /// Create a browser item for a specified entity.
        /// </summary>
        /// <param name="entity">An entity</param>
        /// <returns>The browser item that handles the <see cref="IBOEntity"/></returns>
        public override BrowserItem CreateBrowserItem(IBOEntity entity)
        {
            // Only partitions get the cardholder-view item; every other type keeps the base
            // browser item.
            switch (entity.Type)
            {
                case EntityType.Partition:
                    return new CardholderViewPartitionItem(Workspace, Presenter, entity as IBOPartition);
                default:
                    return base.CreateBrowserItem(entity);
            }
        }

        /// <summary>
        /// Determines whether the specified item is selectable.
        /// </summary>
        /// <param name="item">The item to check.</param>
        /// <returns>
        /// True if the item is selectable, false otherwise.
        /// </returns>
        public override bool IsSelectable(BrowserItem item)
        {
            // The selectable set also grows with each refresh's filter types, so an item can
            // become selectable after a refresh that asked for its type.
            if (m_SelectableEntityTypes.Contains(item.Type))
                return true;

            return base.IsSelectable(item);
        }

        /// <summary>
        /// The refresh method. It will fill the <see cref="EntityBrowserHierarchicalView.RootItems"/>
        /// based on the <paramref name="filter"/> 
        /// </summary>
        /// <param name="filter">The filter to use to query</param>
        /// <param name="ct">Token to allow the asynchronous task to be cancelled</param>
        /// <returns>An await-able task</returns>
        public override async Task RefreshAsync(EntityBrowserFilter filter, CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();

            // Checking entity type here to force-query their parent/partition.
            foreach (var entityType in filter.EntityTypes)
            {
                // Types are only ever added, never removed, so a later refresh with a narrower
                // filter still treats earlier types as selectable.
                if (!m_SelectableEntityTypes.Contains(entityType))
                    m_SelectableEntityTypes.Add(entityType, Array.Empty<byte>());
            }

            // The selectable set must be extended before the base refresh runs, because the
            // refresh builds parent paths from it.
            await base.RefreshAsync(filter, ct);
            ct.ThrowIfCancellationRequested();
        }

        #region EntityBrowserHierarchicalView

        /// <summary>
        /// Creates the root entities. They are the browser item parents.
        /// </summary>
        protected override List<BrowserItem> CreateRootItems()
        {
            var entities = new List<BrowserItem>();
            // With no system configuration loaded the tree has no root and stays empty.
            var systemConfiguration = Proxy.EntityManager.SystemConfiguration;
            if (systemConfiguration != null)
                entities.Add(new CardholderViewSystemConfigPartitionBrowserItem(Workspace, Presenter, systemConfiguration));
            return entities;
        }

        /// <summary>
        /// Retrieves the children of an entity.
        /// </summary>
        /// <param name="entity">An entity.</param>
        /// <returns>A list of child entity <see cref="Guid"/>.</returns>
        protected override List<Guid> GetChildren(IBOEntity entity)
        {
            // A cardholder's children are its credentials only; groups and cardholders are not
            // nested under it here.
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
                        // Group parents are kept first and always returned; partitions follow
                        // after them.
                        var toExclude = new List<Guid>(entity.Parents);
                        var parents = new List<Guid>(entity.Partitions);
                        foreach (Guid guid in toExclude)
                        {
                            // A group not yet in the cache is skipped, so its partitions are not
                            // removed and the entity may show under both the group and the
                            // partition until the group loads.
                            var parent = Proxy.EntityManager.GetEntity<IBOEntity>(guid, EntityType.CardholderGroup, ValidFlags.EntityType);
                            if (parent == null)
                                continue;
                            foreach (Guid parentPartition in parent.Partitions)
                            {
                                // A partition already reached through a parent group is dropped so
                                // the entity is not shown twice. Example: the entity is in
                                // partitions P1 and P2, its group G is in P1, so the result is G,
                                // P2.
                                if (parents.Contains(parentPartition))
                                    parents.Remove(parentPartition);
                            }
                        }
                        toExclude.AddRange(parents);
                        return toExclude;
                    }

                case EntityType.Credential:
                    {
                        var parents = new List<Guid>();
                        if (entity is IBOCredential credential)
                        {
                            // An empty cardholder id means the credential is unassigned; it then
                            // hangs only under its partitions.
                            if (credential.Cardholder != Guid.Empty)
                                parents.Add(credential.Cardholder);
                        }

                        var partitions = new List<Guid>(entity.Partitions);
                        foreach (Guid guid in parents)
                        {
                            // Same rule as for groups: a partition shared with the owning
                            // cardholder is dropped, and an uncached cardholder leaves the
                            // partitions untouched.
                            var parent = Proxy.EntityManager.GetEntity<IBOEntity>(guid, EntityType.Cardholder, ValidFlags.EntityType);
                            if (parent == null) 
                                continue;
                            foreach (Guid parentPartition in parent.Partitions)
                            {
                                if (partitions.Contains(parentPartition))
                                    partitions.Remove(parentPartition);
                            }
                        }
                        parents.AddRange(partitions);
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
            // The base entries are added first, then the cardholder, group and credential flags
            // are added to the same query.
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
            // On return the shared helper has switched back to the dispatcher thread, so code
            // after this await runs on the UI thread.
            await EntityBrowserCardholderViews.PrefetchDependencies(entities, Proxy, Dispatcher, ct);
        }
        #endregion Prefetch
    }
}
