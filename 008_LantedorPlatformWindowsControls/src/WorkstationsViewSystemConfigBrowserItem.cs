using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Collections.Generic;
using Lantedor.Sentinel.Common.DataSet.EntityQuery;
using Lantedor.Synergis.Common.Interfaces;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Sentinel.Common.Interfaces.ReportQuery;

namespace Lantedor.Platform.Windows.Controls;

/// <summary>
/// Browser item for query of all devices in the system view configuration.
/// </summary>
public class WorkstationsViewSystemConfigBrowserItem : PageBrowserItem
{
    /// <summary>
    /// Indicates whether the underlying query is a "visible" entity query.
    /// </summary>
    private readonly bool m_queryIsVisible;

    /// <summary>
    /// Constructor
    /// </summary>
    public WorkstationsViewSystemConfigBrowserItem(Epsilon.Common.Interfaces.Workspace.IWorkspace workspace, EntityBrowserPresenter presenter, IBOEntity entity, bool queryIsVisible)
        : base(workspace, presenter, entity)
    {
        m_queryIsVisible = queryIsVisible;
    }

    /// <summary>
    /// Query the current page
    /// </summary>
    protected async override Task<HashSet<Guid>> QueryCurrentPageAsync(CancellationToken ct)
    {
        ct.ThrowIfCancellationRequested();

        // Results are deduplicated with the FairGuidComparer rather than the default GUID
        // equality.
        HashSet<Guid> results = new HashSet<Guid>(FairGuidComparer.Default);
        //No need to retrieve access info separately, since this query is optimized by server side

        IEntityQuery query = new WorkstationRootEntitiesPageQuery
        {
            QueryIsVisible = m_queryIsVisible,
            ValidFlag = Synergis.Common.Enumerations.ValidFlags.Enabled,
            PageSize = PageSize,
            Page = CurrentPage
        };

        var data = await Proxy!.EntityManager.EntityQueryAsync(query);
        ct.ThrowIfCancellationRequested();

        // Any other result type yields an empty page and leaves CanShowMore as it was.
        if (data is not WFEntityQueryResult wfEntityQueryResult)
            return results;

        // A result count above PageSize signals another page; for example, with PageSize 50 and 51
        // results, CanShowMore is true.
        CanShowMore = wfEntityQueryResult.Results.Count > PageSize;
        // Every returned GUID is added, including any beyond PageSize.
        results.AddRange(wfEntityQueryResult.Results);

        return results;
    }
}
