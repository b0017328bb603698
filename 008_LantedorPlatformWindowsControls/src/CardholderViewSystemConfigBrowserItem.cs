using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Collections.Generic;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Sentinel.Common.DataSet.EntityQuery;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Threading.Tasks;
using Dispatcher = System.Windows.Threading.Dispatcher;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// A browser item for the hierarchical view of cardholders/credentials, displaying the system configuration.
    /// </summary>
    public class CardholderViewSystemConfigBrowserItem : PageBrowserItem
    {
        #region Fields
        // Need a flag when all the cardholders are prepared to show the credentials follow on.
        private bool m_queryCredentials;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// The constructor populating all mandatory fields and also displaying what is required from the user
        /// </summary>
        /// <param name="workspace">Workspace</param>
        /// <param name="presenter">Browser presenter</param>
        /// <param name="entity">Entity's BusinessObject</param>
        public CardholderViewSystemConfigBrowserItem(IWorkspace workspace, EntityBrowserPresenter presenter, IBOEntity entity)
            : base(workspace, presenter, entity)
        {
        }

        #endregion Constructors

        #region Protected Methods

        /// <summary>
        /// The method to query children should implement paginary approch
        /// </summary>
        /// <param name="ct">The asynchronous operation cancellation token</param>
        /// <returns>List of unique identifiers for the children entities.</returns>
        protected override async Task<HashSet<Guid>> QueryCurrentPageAsync(CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();

            // Results are deduplicated by guid, so an id returned by both the cardholder pass and
            // the credential pass is counted once.
            HashSet<Guid> results = new HashSet<Guid>(FairGuidComparer.Default);
            if (m_boEntity != null && Presenter != null && Presenter.Provider != null)
            {
                RootEntitiesPageQuery pageQuery;
                if (m_queryCredentials)
                {
                    pageQuery = new CredentialRootEntitiesPageQuery();
                }
                else
                {
                    // When cardholders are not in the filter only groups are paged in; the escort
                    // filter applies only under the cardholder view.
                    pageQuery = new CardholderRootEntitiesPageQuery
                    {
                        ReturnOnlyGroups = !Presenter.Provider.EntityTypes.Contains(EntityType.Cardholder),
                        CanEscort = (Presenter.Provider as EntityBrowserCardholderView)?.CanEscort,
                    };
                }

                if (!Presenter.AllowSynchronizedEntities)
                    pageQuery.State.StateMustBeOff(States.FromDirectorySynchronized);

                pageQuery.ValidFlag = ValidFlags.EntityProperties | ValidFlags.Partition | ValidFlags.ParentReference;
                pageQuery.PageSize = PageSize;
                pageQuery.Page = CurrentPage;

                var query =
                    await Proxy.EntityManager.EntityQueryAsync(pageQuery)
                               .NoCapture();

                ct.ThrowIfCancellationRequested();
                if (query != null)
                {
                    foreach (Guid guid in query.Results)
                        results.Add(guid);
                }

                // More can be shown only when the result holds more entries than a page, so the
                // query is expected to return at least one extra row for this test.
                this.CanShowMore = query != null && query.Results.Count > PageSize;
                // Once cardholders are exhausted the same call switches to credentials starting
                // from page one, and their first page is merged into this result.
                if (!m_queryCredentials && !CanShowMore &&
                    Presenter.Provider.EntityTypes.Contains(EntityType.Credential))
                {
                    m_queryCredentials = true;
                    CurrentPage = 1;
                    // The recursion goes only one level deep because the flag is already set,
                    // which blocks a second switch.
                    var creds = await QueryCurrentPageAsync(ct).NoCapture();
                    ct.ThrowIfCancellationRequested();
                    results.AddRange(creds);
                }

                if (!CanShowMore)
                {
                    // The flag is cleared after the last credential page, so the next refresh
                    // starts again with cardholders.
                    m_queryCredentials = false;
                }
            }

            // The awaits above do not capture the context, so the method returns to the dispatcher
            // thread before handing back the results.
            await TaskEx.SwitchToThread(Dispatcher);

            return results;
        }

        #endregion Protected Methods
    }
}
