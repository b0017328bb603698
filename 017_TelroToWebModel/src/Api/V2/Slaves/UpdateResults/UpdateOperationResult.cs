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
        Failure
    }
}
