using System;

namespace TelroTo.Web.Model.Api
{
    /// <summary>
    /// Product to download, and the state in which to start the download.
    /// </summary>
    public class DownloadRequest
    {
        /// <summary>
        /// The unique identifier of the product to download.
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// The state with which to start the product download with.
        /// </summary>
        public DownloadRequestState State { get; set; }
    }
}
