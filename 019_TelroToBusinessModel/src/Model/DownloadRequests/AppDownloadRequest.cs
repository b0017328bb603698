using System;

namespace TelroTo.Business.Model.DownloadRequests
{
    /// <summary>
    /// A download requested by an application.
    /// </summary>
    public class AppDownloadRequest : DownloadRequest
    {
        public Guid AppId { get; set; }
    }
}
