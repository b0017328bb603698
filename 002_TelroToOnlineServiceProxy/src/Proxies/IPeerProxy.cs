/*
 * Peer calls that take the peer's address explicitly instead of reading it from a stored Peer,
 * matching IPeerService's operations.
 */
using TelroTo.OnlineServiceProxy.Models;

namespace TelroTo.OnlineServiceProxy.Proxies
{
    public interface IPeerProxy
    {
        string GetDownloadToken(string peerBaseUrl);
        bool GetHasInternetConnection(string peerBaseUrl);

        bool GetHasDiskSpace(string peerBaseUrl, string fileUrl);

        string RequestDownloadGpack(string uri, GpackItemAndRegexWrapper gpackItemAndRegexWrapper);

        /// <summary>
        /// Unlike the other calls, this one takes no peer base URL, only the file URL.
        /// </summary>
        void DownloadFileFromPeer(string fileUrl, string destinationPath);
        CurrentDownloadInfo GetCurrentDownloadInfo(string peerBaseUrl);
    }
}
