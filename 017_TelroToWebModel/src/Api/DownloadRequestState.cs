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

        Failed,

        // Names used by the web proxy (001); aliases where the web model has the same meaning.
        Waiting = Idle,
        InProgress = Processing,
        Success = Completed,
        Downloaded = 5
    }
}
