/*
 * Result of an update; None is zero, the default of an unset field.
 */
namespace TelroTo.OnlineServiceProxy.Models.Master.Updates
{
    public enum UpdateResult
    {
        None = 0,

        Success = 1,

        Warning = 2,

        Failure = 3,
    }
}
