/*
 * Identifies a download request by a GpackId together with an AppId GUID.
 */
using System;

namespace TelroTo.Web.Model.Api.V1.DownloadRequests
{
    public class DownloadRequestEntry
    {
        public int GpackId { get; set; }
        public Guid AppId { get; set; }
    }
}
