/*
 * Browses areas and partitions, where partitions expand into pages of their member entities and
 * parents come from each entity's Partitions list. The roots are the system configuration item
 * and, when ShowSystemPartition allows, the system partition. ShowSystemPartition is true when the
 * requested types include State or EntityConfiguration, or Role with a role type whose external
 * system type is in the listed set. CreateBrowserItem builds partitions as
 * PartitionMembersViewItem and, by default, lets only partitions expand. RefreshAsync forces Area
 * and Partition into the filter before the base refresh runs.
 */
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Sentinel.Common.Config.Define;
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
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace Lantedor.Platform.Windows.Controls;

public class EntityBrowserPartitionMembersView : EntityBrowserPartitionView
{
      /// <summary>
      /// A new collection is built on each get, so changes made to the returned object are not
      /// kept.
      /// </summary>
      public override IEntityTypeCollectionData DefaultEntityTypes => new EntityTypeCollectionData
{
[EntityType.Area] = [],
[EntityType.Partition] = [],
};

      protected IEntityTypeCollectionData SystemPartitionEntityTypes => new EntityTypeCollectionData
{
[EntityType.Role] = [],
[EntityType.State] = [],
[EntityType.EntityConfiguration] = [],
};

      /// <summary>
      /// Also rebuilt on each access. Only Role entries are checked against this list.
      /// </summary>
      protected List<ExternalSystemType> SystemPartitionExternalSystemTypes => new List<ExternalSystemType> { ExternalSystemType.Lantedor, ExternalSystemType.Milestone, ExternalSystemType.SevienTech };

      /// <summary>
      /// PartitionMembersViewItem reads this to choose which member types a partition page queries.
      /// </summary>
      public virtual IEntityTypeCollectionData PartitionChildrenEntityTypes => Presenter.EntityTypes;
      protected virtual bool CanExpandOnlyPartitions => true;

      protected bool ShowSystemPartition
      {
            get
            {
                  var canVisualizeSystemPartition = false;

                  foreach (var entityType in EntityTypes)
                  {
                        if (SystemPartitionEntityTypes.Contains(entityType))
                        {
                              // Role alone does not count. It needs at least one role type whose
                              // external system type is listed, so Role with null RoleTypes never
                              // shows the system partition.
                              if (entityType == EntityType.Role)
                              {
                                    if (EntityTypes.RoleTypes != null)
                                    foreach (var roleTypeGuid in EntityTypes.RoleTypes)
                                    {
                                          if (SystemPartitionExternalSystemTypes.Contains(roleTypeGuid.GetExternalSystemType()))
                                                canVisualizeSystemPartition = true;
                                    }
                                    // Skips the unconditional set below, so Role enables the
                                    // partition only through the check above.
                                    continue;
                              }
                              canVisualizeSystemPartition = true;
                        }
                  }
                  return canVisualizeSystemPartition;
            }
      }

      public override BrowserItem CreateBrowserItem(IBOEntity entity)
      {
            BrowserItem item = null;
            switch (entity.Type)
            {
                  case EntityType.Partition:
                        item = new PartitionMembersViewItem(Workspace, Presenter, entity as IBOPartition);
                        break;
            }
            // Non-partition entities fall back to the base; item stays null if the base returns
            // null.
            item ??= base.CreateBrowserItem(entity);

            if (item != null)
            {
                  // With the default CanExpandOnlyPartitions of true, an area item gets CanExpand
                  // false and a partition item gets true.
                  item.CanExpand = item.Type == EntityType.Partition || CanExpandOnlyPartitions == false;
            }
            return item;
      }
      public override bool IsSelectable(BrowserItem item)
      {
            // Area and Partition from the defaults, plus any requested type, are selectable here.
            // Other types are left to the base.
            if (DefaultEntityTypes.Contains(item.Type) || EntityTypes.Contains(item.Type))
                  return true;

            return base.IsSelectable(item);
      }

      public override async Task RefreshAsync(EntityBrowserFilter filter, CancellationToken ct)
      {
            ct.ThrowIfCancellationRequested();

            // This changes the caller's filter in place, before the base refresh, so the base sees
            // areas and partitions even when they were not asked for.
            if (!filter.EntityTypes.Contains(EntityType.Area))
                  filter.EntityTypes.Add(EntityType.Area);
            if (!filter.EntityTypes.Contains(EntityType.Partition))
                  filter.EntityTypes.Add(EntityType.Partition);

            await base.RefreshAsync(filter, ct);

            ct.ThrowIfCancellationRequested();
      }

      public List<ExternalSystemType> GetExternalSystemTypes()
      {
            // Each external system type appears once, Invalid is dropped, and the list is empty
            // when RoleTypes is null.
            List<ExternalSystemType> externalSourceTypes = [];
            if(EntityTypes.RoleTypes != null)
            {
                  foreach(var roleTypeGuid in EntityTypes.RoleTypes) {
                        var roleType = roleTypeGuid.GetExternalSystemType();
                        if (roleType != ExternalSystemType.Invalid && !externalSourceTypes.Contains(roleType))
                              externalSourceTypes.Add(roleType);
                  }
            }

            return externalSourceTypes;
      }

      protected override List<BrowserItem> CreateRootItems()
      {

            List<BrowserItem> result = [];

            // Always try to add System Configuration
            var systemConfiguration = Proxy.EntityManager.SystemConfiguration;
            // With no system configuration the view may have no roots, or only the system
            // partition.
            if (systemConfiguration != null)
            {
                  result.Add(new PartitionMembersViewSystemConfigBrowserItem(Workspace, Presenter, systemConfiguration));
            }

            // Conditionally add parent partition if requested entity types allow it
            if (ShowSystemPartition)
            {
                  // A missing system partition is simply left out.
                  var partitionAll = Proxy.EntityManager.GetEntity<IBOPartition>(Guids.SystemPartition);
                  if (partitionAll != null)
                  {
                        result.Add(new PartitionMembersViewItem(Workspace, Presenter, partitionAll));
                  }
            }

            return result;
      }

      protected override List<Guid> GetParents(IBOEntity entity)
      {
            // Uses partition membership as the hierarchy, so an entity in two partitions has two
            // parents.
            return entity.Partitions;
      }

      protected override BrowserItem GetRootItem(Guid entityGuid)
      {
            // Root items are rebuilt on every call, not looked up. Only PartitionMembersViewItem
            // roots are matched by Guid, and anything else goes to the base.
            var roots = CreateRootItems();
            foreach (var root in roots)
            {
                  if (root is PartitionMembersViewItem item && item.Guid == entityGuid)
                        return root;
            }

            return base.GetRootItem(entityGuid);
      }
}
