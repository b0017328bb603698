/*
 * Error classes; None is zero, so a default value means no error.
 */
namespace TelroTo.OnlineServiceProxy.Models
{
    public enum ErrorTypes
    {
        None = 0,

        Failure = 1,

        Temporary = 2,

        Fatal = 3,
    }
}
