/*
 * Peer operations bound to the settable Peer property: download token, connectivity and disk-space
 * checks, package download requests, file download and progress.
 */
using TelroTo.Business.Model;

namespace TelroTo.OnlineServiceProxy
{
    public interface IPeerService
    {
        Peer Peer { get; set; }

        string GetDownloadToken();

        bool GetHasInternetConnection();

        bool GetHasDiskSpace(string fileUrl);

        string RequestDownloadGpack(GpackItemAndRegexWrapper item);

        void DownloadFileFromPeer(string downloadUrl, string destinationPath);

        CurrentDownloadInfo GetCurrentDownloadInfo();
    }
}
