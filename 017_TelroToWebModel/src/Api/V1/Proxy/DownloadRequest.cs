/*
 * A proxy download's state and timestamp; unlike the other DownloadRequest, it has no file path.
 */
using System;

namespace TelroTo.Web.Model.Api.V1.Proxy
{
    public class DownloadRequest
    {
        public DownloadState State {get;set;}

        public DateTime Timestamp {get;set;}
    }
}
