using System;
using System.Collections.Generic;

namespace TelroTo.Business.Model.DownloadRequests
{
    /// <summary>
    /// A queued request to download a gpack.
    /// </summary>
    public class DownloadRequest
    {
        public Guid Id { get; set; }

        public Download Download { get; set; }

        public DownloadState State { get; set; }

        public DateTime Timestamp { get; set; }

        public IEnumerable<int> ErrorCodes { get; set; }
    }
}
