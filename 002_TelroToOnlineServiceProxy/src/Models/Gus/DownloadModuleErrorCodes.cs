/*
 * Download request failure codes. Failure takes zero, so a default or unset value reads as a
 * generic failure and not as a specific cause such as missing disk space.
 */
namespace TelroTo.OnlineServiceProxy.Models.Gus
{
    public enum DownloadModuleErrorCodes
    {
        Failure = 0,

        DownloadRequestFailed = 1,

        DownloadRequestFailedMissingDiskSpace = 2,

        DownloadRequestFailedUnableToDownload = 3,

        DownloadRequestFailedServiceBusy = 4,

        DownloadRequestFailedAlreadyDownloaded = 5,

        DownloadRequestFailedInvalidUpdateSignature = 6,

        DownloadRequestFailedTooManyRedirects = 7,
    }
}
