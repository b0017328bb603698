using System.Collections.Generic;

namespace TelroTo.Business.Model.DownloadRequests
{
    /// <summary>
    /// A download requested by another GUS, with the GUS ids it went through.
    /// </summary>
    public class ProxyDownloadRequest : DownloadRequest
    {
        public IEnumerable<string> GusRouteIds { get; set; }
    }
}
