namespace TelroTo.Business.Model.DownloadRequests
{
    /// <summary>
    /// Where a download request stands.
    /// </summary>
    public enum DownloadStatus
    {
        NotStarted,
        Queued,
        Running,
        Canceling,
        Completed
    }
}
