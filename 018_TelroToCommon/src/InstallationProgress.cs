namespace TelroTo.Common
{
    /// <summary>
    /// Progress or outcome of an installation; the names are reported as text.
    /// </summary>
    public enum InstallationProgress
    {
        Unknown,
        None,
        NotStarted,
        Requested,
        Waiting,
        InProgress,
        Success,
        Succeeded,
        SuccessRebootRequired,
        RequireReboot,
        Failed,
        Failure,
        Canceled,
        Cancelled,
        Completed
    }
}
