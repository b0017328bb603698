// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.DatastoreProxy.IReportManager; the host is not shipped.
using System;
using Lantedor.Sentinel.Common.Interfaces.ReportQuery;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy
{
    public partial interface IReportManager
    {
        /// <summary>
        /// Starts the query; its results come back under the returned cookie.
        /// </summary>
        Guid BeginReportQuery(IReportQuery query, TimeSpan timeout);
    }
}
