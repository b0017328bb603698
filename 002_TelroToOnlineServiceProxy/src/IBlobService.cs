/*
 * Disposable blob access: file size lookup by URL, async download that returns success as a bool,
 * an endpoint test, and progress events.
 */
using TelroTo.OnlineServiceProxy.Models.Online.Events;
using System;
using System.Threading.Tasks;

namespace TelroTo.OnlineServiceProxy
{
    public interface IBlobService : IDisposable
    {
        /// <summary>
        /// Each event reports bytes downloaded so far against the total to download.
        /// </summary>
        event EventHandler<DownloadProgressChanged> DownloadProgressChanged;

        long GetFileSizeFromUrl(string fileUrl);
        Task<bool> TryDownloadAsync(string source, string destination);

        bool TestDownloadCenterEndpoint(string downloadCenterUrl);
    }
}
