using System;

namespace TelroTo.OnlineServiceProxy.Models.Online.Events
{
    /// <summary>The argument of an event when a download state is changed</summary>
    public class DownloadProgressChanged : EventArgs
    {
        /// <summary>
        /// Both values are byte counts; the percentage is BytesDownloaded / BytesToDownload, e.g.
        /// 512 of 2048 gives 25%.
        /// </summary>
        public DownloadProgressChanged(long bytesDownloaded, long bytesToDownload)
        {
            BytesDownloaded = bytesDownloaded;
            BytesToDownload = bytesToDownload;
        }

        /// <summary>The total number of bytes downloaded.</summary>
        public long BytesDownloaded { get; set; }

        /// <summary>The total number of bytes to download.</summary>
        public long BytesToDownload { get; set; }
    }
}
