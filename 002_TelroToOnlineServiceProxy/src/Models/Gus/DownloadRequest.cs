/*
 * A download's state paired with the time that state was recorded.
 */
using System;

namespace TelroTo.OnlineServiceProxy.Models.Gus
{
    public class DownloadRequest
    {
        public DownloadState State { get; set; }
        public DateTime Timestamp { get; set; }
    }
}
