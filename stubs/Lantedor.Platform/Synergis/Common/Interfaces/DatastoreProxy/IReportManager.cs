// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.DatastoreProxy.IReportManager; the host is not shipped.
using System;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Sentinel.Common.Interfaces.ReportQuery;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.AsyncResults;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy
{
    public interface IReportManager
    {
        Task<ReportQueryAsyncResult> QueryAsync(IReportQuery query, TimeSpan? queryTimeout = null, CancellationToken cancellation = default(CancellationToken));

        Task<ReportQueryAsyncResult> QueryAsync(IReportQuery query, CancellationToken cancellationToken);

        /// <summary>
        /// Starts the query; its results come back under the returned cookie.
        /// </summary>
        Guid BeginReportQuery(IReportQuery query, TimeSpan timeout);
    }
}
