/*
 * Disposable download-service proxy. It reports whether the service is local or standalone, the
 * current download info and whether there is internet access. RequestDownload returns a Guid, and
 * GetDownloadRequest reads a request back by Guid. The legacy members work with plain strings.
 */
using TelroTo.OnlineServiceProxy.Models.Gus;
using System;

namespace TelroTo.OnlineServiceProxy.Proxies
{
    public interface IGusProxy : IDisposable
    {
        // Service methods
        bool IsLocal();

        bool IsStandalone();

        CurrentDownloadInfo GetCurrentDownloadInfo();

        Guid RequestDownload(DownloadRequestEntry downloadRequestEntry);

        DownloadRequest GetDownloadRequest(Guid id);

        bool HasInternetConnection();

        // Legacy
        bool LegacyHasDiskSpace(string fileUrl);

        string LegacyGetDownloadToken();

        string LegacyDownloadRequest(GpackItemAndRegexWrapper gpackItemAndRegexWrapper);
    }
}
