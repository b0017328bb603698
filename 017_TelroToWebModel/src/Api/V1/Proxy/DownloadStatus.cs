namespace TelroTo.Web.Model.Api.V1.Proxy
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
