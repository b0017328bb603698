/*
 * Outcome of an update operation; None, zero, means no outcome is set.
 */
namespace TelroTo.OnlineServiceProxy.Models.Master.UpdateResults
{
    public enum UpdateOperationResult
    {
        None = 0,

        Success = 1,

        Warning = 2,

        Failure = 3,
    }
}
