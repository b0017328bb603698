// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.DatastoreProxy.AsyncResults.ReportQueryAsyncResult; the host is not shipped.
using System.Collections.Generic;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.AsyncResults
{
    public class ReportQueryAsyncResult
    {
        public List<ReportQueryResultReceivedEventArgs> Results { get; } = new List<ReportQueryResultReceivedEventArgs>();
    }
}
