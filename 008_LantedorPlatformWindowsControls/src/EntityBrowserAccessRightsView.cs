using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Lantedor.Platform.BusinessObjects;
using Lantedor.Sentinel.Common.DataSet.EntityQuery;
using Lantedor.Synergis.BusinessObjects;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Platform.Browser.Items.AccessRights;
using Lantedor.Synergis.Routables.Events;
using Lantedor.Threading.Tasks;

#nullable enable

namespace Lantedor.Platform.Windows.Controls;

/// <summary>
/// This browser will show all partitions and allow user to remove or give partitions to an entity
/// </summary>
public class EntityBrowserAccessRightsView : EntityBrowserHierarchicalView
{
    private IBOEntityWithPrivileges? m_privilegedEntity;
    private UIElement? m_parent;
    private Action<PartitionData, AccessRightBrowserItem>? m_partitionDataUpdateCallback;

    /// <summary>
    /// Gets the partially checked partitions.
    /// </summary>
    public HashSet<Guid> PartiallyCheckedPartitions => m_partiallyCheckedPartitions;

    public override IEntityTypeCollectionData DefaultEntityTypes => m_entityTypes;

    /// <summary>
    /// Gets or sets the privileged entity.
    /// </summary>
    public IBOEntityWithPrivileges PrivilegedEntity
    {
        // With no entity set, the current user is used, so the view always has an entity to query
        // access for.
        get => m_privilegedEntity ?? Proxy.EntityManager.CurrentUser;
        set
        {
            if (m_privilegedEntity != value)
            {
                try
                {
                    m_privilegedEntity = value;
                    // Clearing the snapshot forces FixProblematicPartitionAccessAsync to fetch
                    // fresh data for the new entity.
                    CurrentPartitionData = null;
                }
                catch (Exception)
                {
                }
            }
        }
    }

    public PartitionData? CurrentPartitionData { get; private set; }

    #region Overrides

    /// <inheritdoc />
    public override BrowserItem CreateBrowserItem(IBOEntity entity)
    {
        return new AccessRightPartitionBrowserItem(Workspace, Presenter, entity, PrivilegedEntity);
    }

    /// <inheritdoc />
    public override bool IsUncheckedByParent(BrowserItem item)
    {
        var isUnchecked = true;

        var accessRightBrowserItem = item as AccessRightBrowserItem;
        var entity = Proxy!.EntityManager.GetEntity<IBOPartition>(accessRightBrowserItem!.Guid);
        if (entity != null && entity.Partitions.Count > 0)
        {
            isUnchecked = false;
            foreach (var partitionGuid in entity.Partitions)
            {
                var partition = Proxy.EntityManager.GetEntity<IBOPartition>(partitionGuid);
                if (partition != null)
                {
                    var result = partition.GetPartitionInfoForUser(PrivilegedEntity.EntityGuid);
                    if (result.HasAccess)
                    {
                        isUnchecked = true;
                        break;
                    }
                }
            }
        }

        // Returns true only when the partition has parents and none of them grants access; a
        // partition without parents or not found is never treated as unchecked by a parent.
        return !isUnchecked;
    }

    /// <inheritdoc />
    public override async Task RefreshAsync(EntityBrowserFilter filter, CancellationToken ct)
    {
        ct.ThrowIfCancellationRequested();

        // Checks are cleared first so marks from the previous entity do not remain while the new
        // data loads.
        Presenter.ClearChecks();

        // Always fetch partitions because a change in a parent partition can change the access of all sub partitions
        StartRefresh();
        try
        {
            var hasFetchedPartitions = await FetchPartitions(ct);
            ct.ThrowIfCancellationRequested();

            if (hasFetchedPartitions)
            {
                // Proceed to refresh all partitions top down
                await base.RefreshAsync(filter, ct);
                ct.ThrowIfCancellationRequested();
            }
        }
        catch (OperationCanceledException)
        {
            // Refresh state is stopped on cancellation too so the view does not stay in refreshing
            // mode; other exceptions propagate without stopping it.
            StopRefresh();
            throw;
        }
        StopRefresh();
    }

    /// <inheritdoc />
    public override Task<bool> SetCheckedItemsAsync(
        IEnumerable<Guid> checkedItems,
        IEnumerable<Guid> uncheckedItems,
        CancellationToken ct)
    {
        ct.ThrowIfCancellationRequested();
        // Checking items through this call is not available; access changes go through the
        // partition methods.
        return Task.FromResult(false); // Not supported
    }

    /// <inheritdoc />
    protected override async Task<bool> OnProxyEntityInvalidated(EntityInvalidatedEventArgs e)
    {
        var result = await base.OnProxyEntityInvalidated(e);
        if (result)
        {
            return true;
        }
        // Local updates that arrive during a refresh are already covered by that refresh, and
        // rollbacks restore state this view never changed, so both are ignored.
        if (Proxy == null || ((IsRefreshing && e.IsLocalUpdate) || e.IsRollbackUpdate))
        {
            return false;
        }

        var fetchPartitionsAccessquery = new EntityGuidQuery();
        var updateItems = new List<EntityBrowserProvider.EntityUpdateInfo>();
        foreach (var update in e.Updates)
        {
            var entityGuid = update.EntityGuid;
            var validFlags = update.ValidFlag;
            var refreshValidFlags = ValidFlags.None;
            var matchingEntity = Proxy.EntityManager.GetEntity<IBOPartition>(entityGuid);
            Guid guidBrowserItem;
            if (matchingEntity != null) // The updated entity is a partition
            {
                guidBrowserItem = GetVisibleEntity(matchingEntity);
            }
            else
            {
                guidBrowserItem = entityGuid;
            }
            // When a partition is added or deleted its parent must be updated and keep track of the updated anyway
            if (validFlags.HasFlag(ValidFlags.OwnedChildren))
            {
                MergeUpdateItems(
                    updateItems,
                    entityGuid,
                    ValidFlags.OwnedChildren,
                    e.IsLocalUpdate,
                    e.IsRollbackUpdate);
                refreshValidFlags |= ValidFlags.OwnedChildren;
            } //Then update itself

            if (Contains(guidBrowserItem))
            {
                if (TryGetValue(guidBrowserItem, out var entities))
                {
                    // Browser items will change when either
                    //     - The entity access change (Partitions)
                    //     - The hierarchical children change (SystemConfig)
                    // Actually, besides Name, ValidFlags will always change with the Children flags. So it makes
                    // sense to sue it to match with the MonitoredValidFlags

                    // Because we update parent items locally, we need to clone the collection so it is not modified while being iterated
                    entities = new List<BrowserItem>(entities);
                    foreach (var browserItem in entities)
                    {
                        if (validFlags.HasAtLeastOneFlag(browserItem.MonitoredValidFlags))
                        {
                            MergeUpdateItems(
                                updateItems, //keep the update item in EntityBrowserProvider
                                entityGuid, //the entity which have been updated
                                browserItem.MonitoredValidFlags & validFlags, //the valid flags I'm interested in
                                e.IsLocalUpdate,
                                e.IsRollbackUpdate);
                            refreshValidFlags |= browserItem.MonitoredValidFlags & validFlags;
                            // One matching browser item is enough because every item for the
                            // entity shares the same monitored flags for this entity.
                            break;
                        }
                    }
                }

                // Security changes of owned children are handled through the partial check update
                // in UpdateItem and are not requested again from the server here.
                refreshValidFlags &= ~ValidFlags.OwnedChildrenSecurity;
                if (refreshValidFlags != ValidFlags.None)
                {
                    fetchPartitionsAccessquery.AddQuery(entityGuid, update.EntityType, refreshValidFlags);
                }
            }
        }
        if (updateItems.Count > 0)
        {
            // Entities are fetched before items update so the items read the new security data
            // rather than cached values.
            if (fetchPartitionsAccessquery.QueryData.Count > 0)
            {
                await Proxy.EntityManager.EntityQueryAsync(fetchPartitionsAccessquery);
            }
            return UpdateItems(updateItems);
        }
        return false;
    }

    #region Updates

    /// <summary>
    /// Updates the current tree partition access
    /// </summary>
    /// <param name="partition"></param>
    /// <param name="recursive"></param>
    /// <param name="refreshPartialCheck"></param>
    /// <param name="isChecked"></param>
    /// <param name="partitionData"></param>
    public void UpdatePartition(IBOPartition partition, bool recursive, bool refreshPartialCheck, bool isChecked = false, PartitionData? partitionData = null)
    {
        if (partition == null)
        {
            return;
        }

        if (Presenter.Provider.TryGetValue(GetVisibleEntity(partition), out var items))
        {
            foreach (AccessRightBrowserItem browserItem in items)
            {
                TaskEx.FireAndForget(browserItem.RefreshAsync(refreshPartialCheck, partitionData));
            }
        }

        if (recursive)
        {
            foreach (var childPartitionGuid in partition.ChildPartitions)
            {
                var childPartition = Proxy.EntityManager.GetEntity<IBOPartition>(childPartitionGuid);
                UpdatePartition(childPartition, true, false, isChecked, partitionData);
            }
        }

        PartitionInfo? partitionInfo = null;
        if (partitionData?.PartitionInfos?.TryGetValue(partition.EntityGuid, out partitionInfo) is true)
        {
            // The cached access info is updated after the children, so the whole subtree is
            // written with the same explicit state for the snapshot.
            partitionInfo.HasAccess = isChecked;
        }
    }

    /// <summary>
    /// Updates a partition's explicit access state and also updates the access state
    /// for all the sub-partitions inherited from <paramref name="partition"/>
    /// </summary>
    /// <param name="partition">The partition for which to update the check state.</param>
    /// <param name="isChecked">The new explicit check state.</param>
    /// <param name="browserItem">The browser item corresponding to the partition, updates its last known partition data.</param>
    public void UpdatePartitionCheckState(IBOPartition partition, bool isChecked = false, AccessRightBrowserItem? browserItem = null)
    {
        if (partition == null)
        {
            return;
        }

        var refreshPartialCheck = true;
        var parents = GetParentGuids(partition);
        // Without parents the partition is a top level one, and its own refresh recomputes the
        // partial mark; with parents the marks are recomputed here bottom up, so the item refresh
        // below skips it.
        if (parents.Any())
        {
            refreshPartialCheck = false;
            var refreshedPartitions = new HashSet<Guid>();
            /// <summary>
            /// This Dictionary represent the partitions by the depth level of each partition parent hierarchy
            /// It allows processing first partitions with the deepest hierarchy level, so the partial check
            /// don't have to be called multiple times for the same partition, for example, when updating the
            /// partition "X" in the following example is updated, we have to process "A" first because it has
            /// a deeper hierarchy level (3) compared to "B" ( = 2) and than process "B" because it contains the
            /// partition "U" whose access has also changed
            /// <code>
            ///             A
            ///            / \
            ///           B   X
            ///          / \
            ///         C   U
            /// </code>
            /// </summary>
            var partitionsByDepth = new Dictionary<int, HashSet<IBOPartition>>();
            GetPartitionsByDepth(partition, partitionsByDepth, 0);

            // Deepest levels are processed first, so when a shallower partition is evaluated its
            // children already carry their final partial marks.
            var orderedPartitions = partitionsByDepth.OrderByDescending(p => p.Key);
            foreach (var partitions in orderedPartitions)
            {
                foreach (var childPartition in partitions.Value)
                {
                    if (!refreshedPartitions.Contains(childPartition.EntityGuid))
                    {
                        UpdatePartialCheckState(childPartition);
                        refreshedPartitions.Add(childPartition.EntityGuid);
                    }
                }
            }
        }

        // Refresh checking information
        UpdatePartition(partition, true, refreshPartialCheck, isChecked, browserItem is not null ? CurrentPartitionData : null);
        if (browserItem is not null)
        {
            OnPartitionInfosUpdated(browserItem);
        }
    }

    protected override bool UpdateItem(IBOEntity entity, EntityBrowserProvider.EntityUpdateInfo update)
    {
        // Local updates come from this view's own edits, which already refreshed the affected
        // items through UpdatePartitionCheckState.
        if (update.IsLocal)
        {
            return false;
        }
        var result = base.UpdateItem(entity, update);
        if (update.ValidFlags.HasFlag(ValidFlags.ImmediateChildrenSecurity) || update.ValidFlags.HasFlag(ValidFlags.OwnedChildrenSecurity))

        {
            var boPartition = entity as IBOPartition;
            UpdatePartitionCheckState(boPartition!);
        }
        return result;
    }

    #endregion

    /// <summary>
    /// Fills the model with the data coming from the SDK
    /// </summary>
    /// <param name="boPartition">The SDK partition that contains the models data</param>
    /// <param name="refreshedEntities">The traversed partitions</param>
    public virtual void UpdateTreeWith(IBOPartition? boPartition, HashSet<Guid> refreshedEntities)
    {
        if (boPartition == null)
        {
            return;
        }

        var childPartitions = boPartition.ChildPartitions;
        if (childPartitions.Count > 0)
        {
            foreach (var childGuid in childPartitions)
            {
                var subPartition = Proxy.EntityManager.GetEntity<IBOPartition>(childGuid);
                UpdateTreeWith(subPartition, refreshedEntities);
            }
        }
        else
        {
            var partitionAccessInfo = boPartition.GetPartitionInfoForUser(PrivilegedEntity.EntityGuid);
            UpdateParentsWith(boPartition, refreshedEntities, partitionAccessInfo.HasAccess, false);
        }
    }

    /// <summary>
    /// Attempts to automatically fix problematic partition access.
    /// </summary>
    /// <returns>True if access could be fixed, false otherwise.</returns>
    public async Task<bool> FixProblematicPartitionAccessAsync()
    {
        var privilegedEntity = PrivilegedEntity;
        var partitionData = CurrentPartitionData ?? await ProblematicPartitionAccessHelper.GetPartitionDataAsync(Proxy!, privilegedEntity);
        // The data fetch is awaited, so the view or the entity may have changed meanwhile; the
        // dialog is shown only if the same entity is still edited in a visible view.
        if (m_parent?.IsVisible != true ||           // The view is no longer visible
            PrivilegedEntity != privilegedEntity ||  // User has changed since we started fetching
            Workspace?.Proxy == null)
        {
            return false;
        }

        var fixed_ = ProblematicPartitionAccessHelper.ShowFixDialog(
            partitionData.TopMissingPartitionNames,
            null,
            acceptAction: () =>
            {
                foreach (var partition in partitionData.MissingPartitions)
                {
                    // The missing partition in the database, given a specified user
                    partition.AddUserAccess(PrivilegedEntity.EntityGuid);
                }

                // Update the tree
                if (Presenter.Provider is EntityBrowserAccessRightsView ebarv)
                {
                    // GenBug-31026: Refreshing partitions takes too long because we calculate
                    // the partial access for each partition one by one, including the respective children.
                    foreach (var partition in partitionData.MissingPartitions)
                    {
                        ebarv.UpdatePartitionCheckState(partition, false);
                    }
                }

                // The snapshot is marked as granted only after the tree refresh so both reflect
                // the same state.
                partitionData.GrantMissingPartitions();
            },
            customAction: () =>
            {
                PrivilegedEntity.SetPrivilege(Privilege.EditUserProperties, PrivilegeStates.Grant, true, false);
            });

        return fixed_;
    }

    /// <summary>
    /// Initializes the browser
    /// </summary>
    /// <param name="parent">The view in which the browser is hosted</param>
    /// <param name="partitionData">The current partition data.</param>
    /// <param name="partitionDataUpdateCallback">Callback to call at the end of the update operation</param>
    public void Initialize(UIElement parent, PartitionData? partitionData, Action<PartitionData, AccessRightBrowserItem>? partitionDataUpdateCallback)
    {
        m_parent = parent;
        CurrentPartitionData = partitionData;
        m_partitionDataUpdateCallback = partitionDataUpdateCallback;
    }

    /// <summary>Creates the query for fetching the partitions with explicit access.</summary>
    /// <returns>A query object.</returns>
    protected virtual PartitionUserAccessQuery CreateExplicitAccessPartitionsQuery()
    {
        return new PartitionUserAccessQuery { AccessType = PartitionUserAccessQueryType.Explicit };
    }

    protected override List<BrowserItem> CreateRootItems()
    {
        var result = new List<BrowserItem>();
        var systemConfiguration = Proxy.EntityManager.SystemConfiguration;
        if (systemConfiguration != null)
        {
            result.Add(new AccessRightRootPartitionBrowserItem(Workspace, Presenter, systemConfiguration, PrivilegedEntity));
        }
        return result;
    }

    protected override List<Guid> GetParents(IBOEntity childEntity)
    {
        return GetParentGuids(childEntity);
    }

    protected override BrowserItem? GetRootItem(Guid entityGuid)
    {
        // The root partition has no item of its own; a new root item is built from the system
        // configuration instead.
        if (entityGuid == Guids.RootPartition)
        {
            var rootItems = CreateRootItems();
            if (rootItems != null)
            {
                return rootItems.FirstOrDefault(item => item is AccessRightRootPartitionBrowserItem);
            }

            return null;
        }

        return base.GetRootItem(entityGuid);
    }

    protected void FillKnownPartialChecks(List<Guid> explicitAccessPartitions)
    {
        var refreshedEntities = new HashSet<Guid>();
        foreach (var guid in explicitAccessPartitions)
        {
            var boPartition = Proxy!.EntityManager.GetEntity<IBOPartition>(guid);
            if (boPartition != null)
            {
                UpdateTreeWith(boPartition, refreshedEntities);
            }
        }
    }

    /// <summary>
    /// Fetches all the partitions in the configuration and populates the <see cref="HashSet{Guid}"/> containing partially checked partitions.
    /// </summary>
    /// <param name="ct">The cancellation token</param>
    /// <returns><see langword="true"/> if fetching succeeded, <see langword="false"/> if the privileged entity is bad.</returns>
    protected virtual async Task<bool> FetchPartitions(CancellationToken ct)
    {
        ct.ThrowIfCancellationRequested();

        // Fetches every partition in the configuration
        var partitionQuery =
            new EntityTypeQuery
            {
                QueryTypeData = { EntityType.Partition }
            };

        var result = await Proxy!.EntityManager.EntityQueryAsync(partitionQuery).NoCapture();
        ct.ThrowIfCancellationRequested();

        // A null result means the query could not run for this entity, and the caller then skips
        // the tree refresh.
        if (result is null)
        {
            // bad entity guid
            return false;
        }

        var fetchPartitionsQuery = new EntityGuidQuery();
        foreach (var partitionGuid in result.Results)
        {
            fetchPartitionsQuery.AddQuery(partitionGuid, EntityType.Partition,
                ValidFlags.SecurityInfo // Security (read/write, partition parents)
                | ValidFlags.Data // Name
                | ValidFlags.ChildGuids); // Child partitions guids
        }
        result = await Proxy.EntityManager.EntityQueryAsync(fetchPartitionsQuery).NoCapture();
        ct.ThrowIfCancellationRequested();

        if (result is null)
        {
            return false;
        }

        // Retrieves partitions in which the user is explicitly a member
        m_partiallyCheckedPartitions.Clear();
        var explicitAccessQuery = CreateExplicitAccessPartitionsQuery();
        explicitAccessQuery.User = PrivilegedEntity.EntityGuid;

        // Refreshes the access of all these partitions
        result = await Proxy.EntityManager.EntityQueryAsync(explicitAccessQuery).NoCapture();
        ct.ThrowIfCancellationRequested();
        if (result is null)
        {
            return false;
        }
        // Starting from explicitly granted partitions, each leaf below them walks up and marks
        // every ancestor whose access differs.
        FillKnownPartialChecks(new List<Guid>(result.Results));

        // Refreshes the hidden partitions whose parents are checked ie subpartitions
        SetPartialCheckMap([.. m_partiallyCheckedPartitions]);
        ct.ThrowIfCancellationRequested();

        return true;
    }

    /// <summary>
    /// Right now System partition is the only visible item on a Configuration change but
    /// in the future we can also include Server or Directory partition
    /// </summary>
    /// <param name="partition">The partition that have been updated</param>
    /// <returns>The entityGuid of the visible entity</returns>
    private Guid GetVisibleEntity(IBOPartition partition)
    {
        // The root partition is shown through the system configuration item, so updates to it are
        // routed to that item.
        var result = partition.EntityGuid == Guids.RootPartition
                             ? Guids.SystemConfiguration
                             : partition.EntityGuid;

        return result;
    }

    /// <summary>
    /// Recursively gets the parents of the browser item and update their access rights
    /// </summary>
    /// <param name="boPartition">The partition for which to update the parents.</param>
    /// <param name="refreshedEntities">The refreshedEntities</param>
    /// <param name="isChecked">The new check state.</param>
    /// <param name="partiallyChecked">If the <paramref name="boPartition"/> should be partially checked.</param>
    protected virtual void UpdateParentsWith(
        IBOPartition? boPartition,
        HashSet<Guid> refreshedEntities,
        bool isChecked,
        bool partiallyChecked)
    {
        if (boPartition == null)
        {
            return;
        }

        var parents = boPartition.Parents;
        foreach (var parentGuid in parents)
        {
            // Parents already marked as differing during this pass are skipped, which stops the
            // upward walk from revisiting the same branch through another leaf and keeps the set
            // from growing repeatedly.
            if (refreshedEntities.Contains(parentGuid))
            {
                continue;
            }

            var parentPartition = Proxy.EntityManager.GetEntity<IBOPartition>(parentGuid);
            if (parentPartition != null)
            {
                var partitionAccessInfo = parentPartition.GetPartitionInfoForUser(PrivilegedEntity.EntityGuid);
                UpdatePartitionCheckState(parentPartition, partitionAccessInfo, refreshedEntities, isChecked, partiallyChecked);
            }
        }
    }

    /// <summary>
    /// Partially check <paramref name="boParentPartition"/> if the check state of one or more parent partitions is different from the
    /// <paramref name="isChecked"/> value.
    /// </summary>
    /// <param name="boParentPartition">The partition for which the partial check should be updated.</param>
    /// <param name="partitionAccessInfo"></param>
    /// <param name="refreshedEntities">The refreshedEntities</param>
    /// <param name="isChecked">Should the partition be checked.</param>
    /// <param name="partiallyChecked">The partition's partial check state should be updated</param>
    protected void UpdatePartitionCheckState(IBOPartition boParentPartition, PartitionAccessInfo partitionAccessInfo, HashSet<Guid> refreshedEntities, bool isChecked, bool partiallyChecked)
    {
        // The parent is marked as differing when its own access disagrees with the child state
        // passed up, or when the child itself was already differing, so a difference anywhere
        // below propagates all the way to the roots.
        var partitionHasDifferentCheckState = isChecked != partitionAccessInfo.HasAccess || partiallyChecked;
        if (Presenter.Provider is EntityBrowserAccessRightsView self)
        {
            bool updateParent = false;
            if (partitionHasDifferentCheckState)
            {
                // Only differing partitions are recorded as visited; a matching parent can still
                // be revisited later from another leaf and become partial there.
                refreshedEntities.Add(boParentPartition.EntityGuid);
                if (!self.PartiallyCheckedPartitions.Contains(boParentPartition.EntityGuid))
                {
                    updateParent = true;
                    self.PartiallyCheckedPartitions.Add(boParentPartition.EntityGuid);
                }
            }
            else if (self.PartiallyCheckedPartitions.Contains(boParentPartition.EntityGuid))
            {
                updateParent = true;
                self.PartiallyCheckedPartitions.Remove(boParentPartition.EntityGuid);
            }

            // Need to also refresh the displayed children checkboxes that are non editable, since their state has changed along with the parent they rely on
            if (updateParent)
            {
                // false: do not fetch for partiall rights, because in this specific case we already fetch it or force the refresh of the given partition's children
                // Calling FetchPartitions will fail because the sql function is too slow!
                self.UpdatePartition(boParentPartition, false, false, false);
            }
        }

        // The walk continues upward with this parent's own access and difference flag, so each
        // ancestor is compared against its direct child rather than against the leaf that started
        // the walk.
        UpdateParentsWith(boParentPartition, refreshedEntities, partitionAccessInfo.HasAccess, partitionHasDifferentCheckState);
    }

    /// <summary>
    /// Partition with the deepest hierarchy level must be processed first, otherwise the partial check will be called multiple times
    /// for the same partition and the exploration is not the most efficient
    /// <code>
    ///             A
    ///            / \
    ///           B   X
    ///          / \
    ///         C   U
    /// </code>
    /// For example in the upper diagram when X is modified, A must be processed before B, because
    /// Its hierarchy depth is 3 compared to 2 for B, this way B has to be processed only once
    /// </summary>
    /// <param name="partition">The current partition</param>
    /// <param name="partitionsByDepth">The Dictionary holding partitions by depth level</param>
    /// <param name="level">The current depth level</param>
    private void GetPartitionsByDepth(
        IBOPartition? partition,
        Dictionary<int, HashSet<IBOPartition>> partitionsByDepth,
        int level)
    {
        if (partition is null)
        {
            return;
        }

        // Levels increase going down the tree and are later decreased while walking back up from
        // each leaf, which gives every ancestor a level reflecting the length of the longest path
        // beneath it.
        level++;
        var childPartitionGuids = partition.ChildPartitions;
        if (childPartitionGuids.Count > 0)
        {
            foreach (var childPartitionGuid in childPartitionGuids)
            {
                var childPartition = Proxy.EntityManager.GetEntity<IBOPartition>(childPartitionGuid);
                GetPartitionsByDepth(childPartition, partitionsByDepth, level);
            }
        }
        else
        {
            // The partition has no children, walk up its parents
            GetPartitionParentsByDepth(partition, partitionsByDepth, level);
        }
    }

    /// <summary>
    /// Retrieves all partitions parents and place them in a dictionary based on the size of their hierchy<br/>
    /// See <see cref="GetPartitionsByDepth(IBOPartition?, Dictionary{int, HashSet{IBOPartition}}, int)"/>
    /// </summary>
    /// <param name="partition">the current partition</param>
    /// <param name="partitionsByDepth">A dictionary with partitions key by depth level</param>
    /// <param name="level">the curent depth level</param>
    private void GetPartitionParentsByDepth(
        IBOPartition partition,
        Dictionary<int, HashSet<IBOPartition>> partitionsByDepth,
        int level)

    {
        if (partition is null)
        {
            return;
        }

        // Each step up lowers the level, so levels are relative to the starting partition; a
        // parent reached through paths of different length is placed at several levels and the
        // visited set in the caller keeps it from being refreshed twice.
        level--;
        foreach (var parentGuid in GetParentGuids(partition))
        {
            var partitionEntity = Proxy.EntityManager.GetEntity<IBOPartition>(parentGuid);
            if (partitionEntity != null)
            {
                if (partitionsByDepth.TryGetValue(level, out var partitions))
                {
                    partitions.Add(partitionEntity);
                }
                else
                {
                    partitionsByDepth.Add(level, new HashSet<IBOPartition> { partitionEntity });
                }

                GetPartitionParentsByDepth(partitionEntity, partitionsByDepth, level);
            }
        }
    }

    /// <summary>
    /// Updates the partial check state for children of <paramref name="partition"/>.
    /// </summary>
    /// <param name="partition">The partition for which to update the partial check state of the children.</param>
    protected virtual void UpdatePartialCheckState(IBOPartition? partition)
    {
        if (partition == null)
        {
            return;
        }

        var childPartitions = partition.ChildPartitions;
        if (childPartitions.Count > 0)
        {
            var partitionAccessInfo = partition.GetPartitionInfoForUser(PrivilegedEntity.EntityGuid);
            var hasAccess = partitionAccessInfo.HasAccess;
            var wasPartiallyChecked = PartiallyCheckedPartitions.Contains(partition.EntityGuid);
            var isPartiallyChecked = false;
            foreach (var childGuid in childPartitions)
            {
                var childPartition = Proxy.EntityManager.GetEntity<IBOPartition>(childGuid);
                if (childPartition != null)
                {
                    if (PartiallyCheckedPartitions.Contains(childGuid))
                    {
                        // Partially checked partition, make the parent partially checked because its child is partially checked
                        isPartiallyChecked = true;
                        break;
                    }

                    var partitionAccess = childPartition.GetPartitionInfoForUser(PrivilegedEntity.EntityGuid);

                    if (partitionAccess.HasAccess != hasAccess)
                    {
                        // Mismatch found, mark parent as partially checked
                        isPartiallyChecked = true;
                        break;
                    }
                }
            }

            //  Check if something has changed
            var partitionCheckChanged = wasPartiallyChecked == !isPartiallyChecked;
            if (partitionCheckChanged)
            {
                if (isPartiallyChecked)
                {
                    // Make the parent partially checked because its child is partially checked
                    if (!PartiallyCheckedPartitions.Contains(partition.EntityGuid))
                    {
                        // Mark Parent for later refresh, before double fetching any "child" visibly checked
                        PartiallyCheckedPartitions.Add(partition.EntityGuid);
                    }
                }
                else
                {
                    // Make the parent not partially checked because its child is not partially checked anymore
                    if (PartiallyCheckedPartitions.Contains(partition.EntityGuid))
                    {
                        // Mark Parent for later refresh
                        PartiallyCheckedPartitions.Remove(partition.EntityGuid);
                    }
                }

                UpdatePartition(partition, false, false);
            }
        }
    }

    #region Helper Methods

    private void OnPartitionInfosUpdated(AccessRightBrowserItem browserItem)
    {
        // The callback only runs for entities allowed to edit user properties.
        if (m_partitionDataUpdateCallback is null || !PrivilegedEntity.HasPrivilege(Privilege.EditUserProperties).IsGranted)
        {
            return;
        }

        // The callback touches UI state, so calls from worker threads are posted to the dispatcher
        // and the method returns.
        if (!Dispatcher.CheckAccess())
        {
            Dispatcher.BeginInvoke(OnPartitionInfosUpdated, browserItem);
            return;
        }

        m_partitionDataUpdateCallback?.Invoke(CurrentPartitionData!, browserItem);
    }

    /// <summary>
    /// Gets the children of the given <see cref="IBOEntity"/> from ProxySDK DBO SystemConfiguration
    /// </summary>
    /// <param name="proxy">datastore proxy</param>
    /// <param name="parentEntity">The entity containing the childGuids</param>
    /// ///
    /// <returns>A list of guid</returns>
    internal static List<Guid> GetChildren(
        IDatastoreProxy? proxy,
        Guid parentEntity)
    {
        var childGuids = new List<Guid>();
        if (proxy != null)
        {
            var entity = proxy.EntityManager.GetEntity<IBOEntity>(parentEntity);

            if (entity is IBOPartition partition)
            {
                childGuids = partition.ChildPartitions;
            }
            else if (entity != null)
            {
                childGuids = entity.HierarchicalChildren;
            }
        }
        return childGuids;
    }

    /// <summary>
    /// Gets the parent <see cref="Guid"/>s from an IBOEntity
    /// </summary>
    /// <param name="childEntity">The child entity from which you want to get the parent guid</param>
    /// <returns>The list of parent guids</returns>
    internal static List<Guid> GetParentGuids(IBOEntity? childEntity)
    {
        var parents = new List<Guid>();

        if (childEntity is IBOPartition partitionOnWhichSecurityIsApplied)
        {
            parents = partitionOnWhichSecurityIsApplied.Parents;
        }
        else if (childEntity != null)
        {
            parents = childEntity.HierarchicalParents;
        }
        // The master partition is removed from every parent list, so it never takes part in
        // partial checks or depth ordering.
        parents.Remove(Guids.MasterPartition);

        return parents;
    }

    /// <summary>
    /// Initialize the hidden partition according to the partition map
    /// </summary>
    /// <param name="lst">The previously checked partition</param>
    internal virtual void SetPartialCheckMap(IEnumerable<Guid> lst)
    {
        if (!Dispatcher.CheckAccess())
        {
            Dispatcher.BeginInvoke(SetPartialCheckMap, lst);
            return;
        }
        foreach (var guid in lst)
        {
            if (TryGetValue(guid, out var items))
            {
                foreach (var browserItem in items)
                {
                    browserItem.IsPartialChecked = true;
                }

            }
        }
    }
    #endregion
    #endregion
    #region Member variables

    /// <summary>
    /// Only partitions and the system configuration appear in this browser.
    /// </summary>
    private readonly IEntityTypeCollectionData m_entityTypes = new EntityTypeCollectionData
        {
            { EntityType.Partition, Array.Empty<byte>() },
            { EntityType.SystemConfiguration, Array.Empty<byte>() }
        };

    protected readonly HashSet<Guid> m_partiallyCheckedPartitions = new HashSet<Guid>();
    #endregion
}
