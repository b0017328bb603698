namespace TelroTo.Web.Model.Api.V2.Slaves.UpdateResults
{
    /// <summary>
    /// Outcome of an update step.
    /// </summary>
    public enum UpdateOperationResult
    {
        None,
        Success,
        Warning,
        Failure,

        // Names used by the web proxy (001); aliases where the web model has the same meaning.
        Succeeded = Success,
        Failed = Failure,
        Aborted
    }
}
