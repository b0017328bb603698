/*
 * A download's state, its timestamp, and the path of the downloaded file.
 */
using System;

namespace TelroTo.Web.Model.Api.V1.DownloadRequests
{
    public class DownloadRequest
    {
        public DownloadState State {get;set;}

        public DateTime Timestamp {get;set;}

        public string FilePath {get;set;}
    }
}
