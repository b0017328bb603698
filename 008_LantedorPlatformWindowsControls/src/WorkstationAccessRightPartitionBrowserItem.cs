using System;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using Lantedor.Sentinel.Common.DataSet.EntityQuery;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Enumerations;
using static Lantedor.Synergis.Common.Guids;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Platform.Windows.Controls;

/// <summary>
/// Browser item for partitions in access rights browser view.
/// </summary>
public class WorkstationAccessRightPartitionBrowserItem : WorkstationAccessRightsBrowserItem
{
    /// <summary>
    /// Returns whether the logged user can change/set the access rights for the entity.
    /// </summary>
    public override bool CanUserModifyPartition
    {
        get
        {
            return PrivilegedEntity.LoggedOnUserHasAccess(EntityAccessLevel.Edit);
        }
    }

    /// <summary>
    /// Returns whether this is a partition.
    /// </summary>
    public override bool IsPartition => true;

    /// <summary>
    /// Public constructor.
    /// </summary>
    /// <param name="workspace">Workspace to use.</param>
    /// <param name="presenter">Browser presenter.</param>
    /// <param name="boEntity">Entity to display in browser.</param>
    /// <param name="privilegedEntity">Entity to query from the system config.</param>
    public WorkstationAccessRightPartitionBrowserItem(Epsilon.Common.Interfaces.Workspace.IWorkspace workspace, EntityBrowserPresenter presenter, IBOEntity boEntity, IBOEntityWithPrivileges privilegedEntity)
        : base(workspace, presenter, boEntity, privilegedEntity)
    {
    }

    /// <summary>
    /// Expand.
    /// </summary>
    protected override async Task<HashSet<Guid>> InternalExpandAsync(CancellationToken ct)
    {
        // Fails fast before any entity lookup if the expand was already cancelled.
        ct.ThrowIfCancellationRequested();

        //No need to retrieve access info separately, since it is optimized by server side and exists in configuration ExpandFlags.
        HashSet<Guid> partitions = [];
        // Only a partition entity has children to list; for anything else an empty set is
        // returned.
        if (m_boEntity is IBOPartition root)
        {
            var entityQuery = new EntityGuidQuery();
            foreach (Guid partition in root.ChildPartitions)
            {
                // Child partitions the entity manager cannot return are skipped, so they are
                // neither listed nor queried.
                IBOPartition? childPart = Proxy!.EntityManager.GetEntity<IBOPartition>(partition);
                if (childPart is not null)
                {
                    partitions.Add(partition);
                    // Enabled, deactivated and deactivating partitions are all fetched, so
                    // deactivated children still appear in the tree.
                    entityQuery.AddQuery(partition, EntityType.Partition, ValidFlags.Enabled | ValidFlags.Deactivated | ValidFlags.Deactivating);
                }
            }

            // One batched query loads every listed child before the set is returned; cancellation
            // is checked again after the await.
            await Proxy!.EntityManager.EntityQueryAsync(entityQuery);
            ct.ThrowIfCancellationRequested();
        }
        return partitions;
    }
}

/// <summary>
/// Browser item for root partitions in access rights browser view.
/// </summary>
public class WorkstationAccessRightRootPartitionBrowserItem : WorkstationAccessRightPartitionBrowserItem
{
    /// <summary>
    /// Returns whether the logged user can change/set the access rights for the entity.
    /// </summary>
    public override bool CanUserModifyPartition
    {
        get
        {
            // Editing a root item also requires that the root partition itself can be resolved.
            return base.CanUserModifyPartition && Proxy!.EntityManager.GetEntity<IBOPartition>(RootPartition) is not null;
        }
    }

    public override IBOPartition? Partition
    {
        get
        {
            // Resolves the root partition lazily and caches it; while Proxy is null or the lookup
            // returns null, each read tries again.
            if (m_partition is null && Proxy is not null)
            {
                m_partition = Proxy.EntityManager.GetEntity<IBOPartition>(RootPartition);
            }
            return m_partition;
        }
    }

    public override EntityType Type => EntityType.Partition;

    /// <summary>
    /// Public constructor.
    /// </summary>
    /// <param name="workspace">Workspace to use.</param>
    /// <param name="presenter">Browser presenter.</param>
    /// <param name="boEntity">Entity to display in browser.</param>
    /// <param name="privilegedEntity">Entity to query from the system config.</param>
    public WorkstationAccessRightRootPartitionBrowserItem(Epsilon.Common.Interfaces.Workspace.IWorkspace workspace, EntityBrowserPresenter presenter, IBOEntity boEntity, IBOEntityWithPrivileges privilegedEntity)
        : base(workspace, presenter, boEntity, privilegedEntity)
    {
    }

    /// <summary>
    /// Expand.
    /// </summary>
    protected override async Task<HashSet<Guid>> InternalExpandAsync(CancellationToken ct)
    {
        ct.ThrowIfCancellationRequested();

        //No need to retrieve access info separately, since it is optimized by server side and exists in configuration ExpandFlags.
        var partitions = new HashSet<Guid>();
        // The root item's entity is the system configuration, whose root partitions become the
        // top-level children.
        if (m_boEntity is IBOSystemConfiguration root)
        {
            var entityQuery = new EntityGuidQuery();
            foreach (Guid partition in root.RootPartitions)
            {
                // Root partitions the entity manager cannot return are skipped.
                if ( Proxy!.EntityManager.GetEntity<IBOPartition>(partition) is { } childPart)
                {
                    partitions.Add(partition);
                    entityQuery.AddQuery(partition, EntityType.Partition, ValidFlags.Enabled | ValidFlags.Deactivated | ValidFlags.Deactivating);
                }
            }

            await Proxy!.EntityManager.EntityQueryAsync(entityQuery);
            ct.ThrowIfCancellationRequested();
        }
        return partitions;
    }

    public override void UpdateIcon()
    {
        // Uses the partition icon even though the underlying entity is the system configuration.
        Icon = ImageProvider.GetImageSource(EntityType.Partition.GetSmallImage());
    }
}
