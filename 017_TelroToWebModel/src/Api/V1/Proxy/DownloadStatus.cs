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

        Failure,

        // Names used by the web proxy (001); aliases where the web model has the same meaning.
        NotStarted = None,
        Running = InProgress,
        Succeeded = Success,
        Failed = Failure,
        Canceled
    }
}
