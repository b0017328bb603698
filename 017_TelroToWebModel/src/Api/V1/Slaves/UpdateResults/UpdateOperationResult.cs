/*
 * The outcome of one update operation, from None to Failure.
 */
namespace TelroTo.Web.Model.Api.V1.Slaves.UpdateResults
{
    public enum UpdateOperationResult
    {
        None,
        Success,
        Warning,
        Failure
    }
}
