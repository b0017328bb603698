/*
 * Builds the set of entity IDs for one page of a partition's browser view. The first page lists
 * the partition's child partitions, then every page adds the non-deleted users queried for that
 * partition and page number. The item also records whether another page can be shown.
 */
using Lantedor.Platform.Windows.Data;
using Lantedor.Sentinel.Common.DataSet.EntityQuery;
using Lantedor.Sentinel.Common.Interfaces.ReportQuery;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Epsilon.Common.Interfaces.Workspace;

namespace Lantedor.Platform.Windows.Controls;

public class UsersViewPartitionItem : PartitionViewPartitonBrowserItem
{
    /// <summary>
    /// Adds user entities to the valid flags inherited from the base item.
    /// </summary>
    public override ValidFlags MonitoredValidFlags => base.MonitoredValidFlags | ValidFlags.User;

    public UsersViewPartitionItem(IWorkspace workspace, EntityBrowserPresenter presenter, IBOEntity partition)
        : base(workspace, presenter, partition)
    {
    }

    /// <summary>
    /// Query the current page.
    /// </summary>
    /// <param name="ct">The cancellation token</param>
    protected override async Task<HashSet<Guid>> QueryCurrentPageAsync(CancellationToken ct)
    {
        ct.ThrowIfCancellationRequested();
        var results = new HashSet<Guid>(FairGuidComparer.Default);
        // Without a backing entity the page is empty.
        if (m_boEntity == null) return results;

        // Child partitions appear only on page 1 and are not counted against PageSize.
        if (CurrentPage == 1)
        {
            // Add the child partitions
            foreach (var child in ChildPartitions)
            {
                results.Add(child);
            }
        }

        var root = Proxy.EntityManager.GetEntity<IBOPartition>(Guid);
        // If the partition cannot be resolved, no users are queried, so page 1 holds only child
        // partitions.
        if (root == null) return results;

        // Add the users.
        var query = new UserRootEntitiesPageQuery
        {
            SpecificPartition = Guid,
            ValidFlag = ValidFlags.NonDeleted,
            PageSize = PageSize,
            Page = CurrentPage
        };

        var result = await Proxy.EntityManager.EntityQueryAsync(query);
        // Checked again after the await so a page cancelled during the query returns nothing.
        ct.ThrowIfCancellationRequested();

        if (result is not null)
        {
            // More is shown only when the query returns over PageSize items; with PageSize 50 and
            // 51 results this is true, and all 51 are still added.
            CanShowMore = result.Results.Count > PageSize;

            foreach (var item in result.Results)
            {
                results.Add(item);
            }
        }

        return results;
    }
}
