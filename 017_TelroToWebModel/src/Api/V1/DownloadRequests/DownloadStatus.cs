namespace TelroTo.Web.Model.Api.V1.DownloadRequests
{
    /// <summary>
    /// State of a download.
    /// </summary>
    public enum DownloadStatus
    {
        None,

        Queued,

        InProgress,

        Success,

        Failure
    }
}
