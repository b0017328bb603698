namespace TelroTo.Business.Model.DownloadRequests
{
    /// <summary>
    /// How a completed download request ended.
    /// </summary>
    public enum DownloadResult
    {
        None,
        Success,
        Failure
    }
}
