/*
 * Assembly-internal helpers: read a file size from a URL and probe the download center.
 */
namespace TelroTo.OnlineServiceProxy.Proxies
{
    internal interface IOnlineProxy
    {
        long GetFileSizeFromUrl(string fileSizeUrl);

        bool TestDownloadCenterEndpoint(string downloadCenterUrl);
    }
}
