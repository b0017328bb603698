namespace TelroTo.Web.Model.Api
{
    /// <summary>
    /// Lifecycle of a download request.
    /// </summary>
    public enum DownloadRequestState
    {
        None,

        Idle,

        Processing,
        
        Completed,

        Failed
    }
}
