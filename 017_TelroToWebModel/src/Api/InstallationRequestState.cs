namespace TelroTo.Web.Model.Api
{
    /// <summary>
    /// Lifecycle of an installation request.
    /// </summary>
    public enum InstallationRequestState
    {
        None,

        Idle,

        Processing,
        
        Completed,

        Failed
    }
}
