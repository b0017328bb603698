/*
 * A paged view that lists the members of one Partition. Every query it builds is tied to that
 * partition. Each query excludes the partition itself and entities whose state includes
 * PrivatePartition or Deleted. With no Partition set, FetchCount returns 0, CreatePageQuery
 * returns an empty query, and OnBeforeSearchQueryLaunched leaves the query untouched. FetchCount
 * runs a count-only query that honors the filter text and data source. It then adds one when the
 * system configuration name matches the filter text.
 */
using Lantedor.Sentinel.Common.DataSet.EntityQuery;
using Lantedor.Sentinel.Common.Interfaces.ReportQuery;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using System;
using System.Collections.Generic;

namespace Lantedor.Platform.Windows.Controls;

public sealed class EntityBrowserPartitionMembersVirtualView : EntityBrowserVirtualView
{
      public IBOPartition Partition { get; set; }

      public override void OnBeforeSearchQueryLaunched(EntityPageQuery query)
      {
            base.OnBeforeSearchQueryLaunched(query);
            // Without a partition the query is left as it is, as FetchCount and CreatePageQuery
            // do.
            if (Partition is null)
                  return;
            // The search query takes the partition as a one-element list, while the page queries
            // below assign the Guid directly.
            query.Partition = Partition.EntityGuid.ObjectToList();
            query.State.StateMustBeOff(States.PrivatePartition | States.Deleted);
            // A partition is not shown as one of its own members.
            query.ExcludedGuids.Add(Partition.EntityGuid);
      }

      public override int FetchCount()
      {
            if (Partition is null)
                  return 0;

            var query = new PartitionMembersPageQuery();
            query.EntityTypes.AddRange(EntityTypes);
            if (Filter != null)
            {
                  if (!string.IsNullOrEmpty(Filter.TextFilter))
                  {
                        // Partial mode matches the filter text anywhere in a name, not just as an
                        // exact name.
                        query.Name = Filter.TextFilter;
                        query.NameSearchMode = StringSearchMode.Partial;
                  }
                  if (Filter.DataSource != null)
                  {
                        // Data source guids narrow the count to those entities.
                        foreach (var guid in Filter.DataSource)
                        {
                              query.EntityGuids.Add(guid);
                        }
                  }
            }
            query.State.StateMustBeOff(States.PrivatePartition | States.Deleted);
            query.ExcludedGuids.Add(Partition.EntityGuid);
            query.Partition = Partition.EntityGuid;
            query.CountOnly = true;
            List<Guid> result = [];
            SystemError sysError = null;
            var count = 0;
            // Only count is used; with CountOnly set, the result list is not read afterwards.
            Proxy.EntityManager.EntityQuery(query, ref result, ref sysError, ref count);

            // Add root partition on count of visualization
            if (Filter != null && !string.IsNullOrEmpty(Filter.TextFilter))
            {
                  string name = Proxy.EntityManager.SystemConfiguration.Name;
                  var contextPartitionName = Filter.TextFilter;
                  // The comparison ignores case by lowering both sides. For example, name "Main
                  // Site" with filter "site" adds one to the count.
                  if (!string.IsNullOrEmpty(contextPartitionName) && name.ToLower().Contains(contextPartitionName.ToLower()))
                        ++count;
            }
            // A negative count from the query is reported as zero.
            if (count < 0)
                  count = 0;

            return count;
      }

      protected override EntityPageQuery CreatePageQuery()
      {
            var query = new PartitionMembersPageQuery();
            if (Partition is null)
                  return query;

            query.EntityTypes.AddRange(EntityTypes);
            query.Partition = Partition.EntityGuid;
            // Page queries ask for Default data, unlike the count query, which sets no ValidFlag.
            query.ValidFlag = ValidFlags.Default;
            query.State.StateMustBeOff(States.PrivatePartition | States.Deleted);
            query.ExcludedGuids.Add(Partition.EntityGuid);
            return query;
      }
}
