/*
 * A partition item that loads its contents one page at a time. The first page starts with the
 * partition's child partitions. Each page then queries the partition's member entities, using the
 * owning view's PartitionChildrenEntityTypes minus Partition and Area. The query skips
 * presenter-excluded entities and those in a private partition. Role queries are narrowed by the
 * view's role types, and owner types are applied when the view sets them. CanShowMore is set when
 * the query returns more results than PageSize.
 */
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Sentinel.Common.DataSet.EntityQuery;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Windows.Controls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Platform.Windows.Controls;

public class PartitionMembersViewItem : PageBrowserItem
{
      /// <summary>
      /// Empty when the entity is not a partition.
      /// </summary>
      protected virtual List<Guid> ChildPartitions
      {
            get
            {
                  var childPartitions = new List<Guid>();
                  if (m_boEntity is IBOPartition partition)
                        childPartitions = partition.ChildPartitions;
                  return childPartitions;
            }
      }

      public override bool IsPartition => true;

      public PartitionMembersViewItem(IWorkspace workspace,
          EntityBrowserPresenter presenter,
          IBOEntity partition)
          : base(workspace, presenter, partition)
      {
      }

      protected override async Task<HashSet<Guid>> QueryCurrentPageAsync(CancellationToken ct)
      {
            ct.ThrowIfCancellationRequested();

            // A set, so a guid returned both as a child partition and by the query appears once.
            var results = new HashSet<Guid>(FairGuidComparer.Default);

            if (m_boEntity == null)
                  return results;
            // Child partitions are added only to page 1, so later pages hold query results only.
            if (CurrentPage == 1)
            {
                  // Show only children partition with first fetch
                  foreach (var partition in ChildPartitions)
                        results.Add(partition);
            }
            // Requires the presenter's provider to be an EntityBrowserPartitionMembersView; any
            // other provider leaves view null, and the next line throws.
            var view = Presenter.Provider as EntityBrowserPartitionMembersView;
            var query = new PartitionMembersPageQuery
            {
                  Partition = Guid,
            };
            // The types are copied into the query before Partition and Area are removed, so the
            // view's own collection is not changed.
            query.EntityTypes.AddRange(view.PartitionChildrenEntityTypes);
            // Show only children entity -> remove partition
            query.EntityTypes.Remove(EntityType.Partition);
            query.EntityTypes.Remove(EntityType.Area);
            query.State.StateMustBeOff(States.PrivatePartition);
            query.ValidFlag = ValidFlags.Base;
            query.ExcludedGuids = Presenter.ExcludedEntities;
            query.PageSize = PageSize;
            query.Page = CurrentPage;

            if (query.EntityTypes.Contains(EntityType.Role) && view.EntityTypes.RoleTypes != null)
            {
                  foreach(var roleTypeGuid in view.EntityTypes.RoleTypes) {
                        // Each role type adds its external system type as a one-byte qualifier on
                        // the Role entry.
                        query.EntityTypes.Add(EntityType.Role, new byte[] { (byte)roleTypeGuid.GetExternalSystemType() }); 
                  }
            }

            if (view.EntityOwnerTypes != null)
                  query.EntityExternalSystemTypes = view.EntityOwnerTypes;

            var rs = await Proxy.EntityManager.EntityQueryAsync(query);

            ct.ThrowIfCancellationRequested();
            // A null result leaves CanShowMore unchanged and returns only what was added above.
            if (rs is { })
            {
                  // For example, with PageSize 50, a result of 51 guids turns on CanShowMore,
                  // while 50 turns it off.
                  CanShowMore = rs.Results.Count > PageSize;
                  foreach (var guid in rs.Results)
                  {
                        // The partition's own guid is never listed among its members.
                        if (guid != Guid)
                              results.Add(guid);
                  }
            }
            return results;
      }
}
