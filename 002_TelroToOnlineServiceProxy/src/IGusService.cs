/*
 * GUS operations: mode checks, current download info, and download requests. The Guid returned by
 * DownloadRequest is the key that GetDownloadRequest takes; the Legacy members return strings and
 * bools instead.
 */
using TelroTo.Business.Model;
using System;

namespace TelroTo.OnlineServiceProxy
{
    public interface IGusService
    {
        bool IsLocal();
        bool IsStandalone();
        CurrentDownloadInfo GetCurrentDownloadInfo();

        Guid DownloadRequest(int gpackId);
        Models.Gus.DownloadRequest GetDownloadRequest(Guid id);

        string LegacyGetDownloadToken();
        bool LegacyHasInternetConnection();
        bool LegacyHasDiskSpace(string fileUrl);
        string LegacyDownloadRequest(GpackItemAndRegexWrapper item);
    }
}
