/*
 * Lists one page of a partition's contents in the cardholder browser: cardholders first, then,
 * once they run out, the partition's credentials. QueryCurrentPageAsync keeps which of the two
 * phases it is in across calls in m_queryCredentials, and it pages through the base class's
 * CurrentPage, PageSize and CanShowMore. When the cardholder pages are used up, it switches phase,
 * resets the page to 1 and calls itself once to add the first credential page to the same result.
 */
using Lantedor.Collections.Generic;
using Lantedor.Epsilon.Common.Interfaces;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform.Resources;
using Lantedor.Sentinel.Common.DataSet;
using Lantedor.Sentinel.Common.DataSet.EntityQuery;
using Lantedor.Sentinel.Common.Interfaces.ReportQuery;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Threading.Tasks;
using Lantedor.Windows.Controls;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Platform.Windows.Controls
{

    /// <summary>
    /// A <see cref="PartitionViewPartitonBrowserItem"/> for a partition in the cardholder view, which also lists the partition's credentials
    /// </summary>
    public class CardholderViewPartitionItem : PartitionViewPartitonBrowserItem
    {
        /// <summary>
        /// True while paging credentials rather than cardholders, so later pages keep querying
        /// credentials until none remain.
        /// </summary>
        private bool m_queryCredentials;

        /// <summary>
        /// Initializes a new instance
        /// </summary>
        public CardholderViewPartitionItem(IWorkspace workspace, EntityBrowserPresenter presenter, IBOEntity partition)
            : base(workspace, presenter, partition)
        {
        }

        /// <inheritdoc/>
        /// <remarks>
        /// Once there are no more cardholders, the credentials of the partition are queried.
        /// </remarks> 
        protected override async Task<HashSet<Guid>> QueryCurrentPageAsync(CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            var results = new HashSet<Guid>(FairGuidComparer.Default);
            if (m_boEntity is null)
            {
                return new HashSet<Guid>();
            }

            //Do not get the child partitions if we are querying a page greater than 1
            if (CurrentPage == 1 && !m_queryCredentials)
            {
                // Child partitions are added only on the first cardholder page, so they appear
                // once rather than on every page.
                foreach (var child in ChildPartitions) results.Add(child);
            }

            var boPartition = Proxy.EntityManager.GetEntity<IBOPartition>(Guid);
            if (boPartition is null)
            {
                return results;
            }

            RootEntitiesPageQuery query;
            if (m_queryCredentials)
            {
                query = new CredentialRootEntitiesPageQuery();
            }
            else
            {
                query = new CardholderRootEntitiesPageQuery();
            }

            query.SpecificPartition = Guid;
            query.ValidFlag = ValidFlags.EntityProperties | ValidFlags.Partition | ValidFlags.ParentReference;
            query.PageSize = PageSize;
            query.Page = CurrentPage;

            var result = await Proxy.EntityManager.EntityQueryAsync(query).NoCapture();
            ct.ThrowIfCancellationRequested();
            if (result != null)
            {
                foreach (var r in result.Results) results.Add(r);
            }

            // More can be shown only when the query returned more ids than PageSize.
            CanShowMore = result != null && result.Results.Count > PageSize;
            // Example with PageSize 50: a cardholder query returning 30 ids leaves CanShowMore
            // false, so if the provider lists credentials, credential page 1 is queried and
            // merged. In the recursive call the flag is already set, so this branch is skipped and
            // the recursion stops after one level.
            if (!m_queryCredentials && !CanShowMore && Presenter != null && Presenter.Provider != null && Presenter.Provider.EntityTypes.Contains(EntityType.Credential))
            {

                m_queryCredentials = true;
                CurrentPage = 1;
                var credentials = await QueryCurrentPageAsync(ct).NoCapture();
                ct.ThrowIfCancellationRequested();
                results.AddRange(credentials);
            }

            if (!CanShowMore)
            {
                // Clearing the flag makes the next query of this item start again with
                // cardholders.
                m_queryCredentials = false;
            }

            // Switches to the Dispatcher's thread, so the caller continues there with the results.
            await TaskEx.SwitchToThread(Dispatcher);
            return results;
        }
    }
}
