/*
 * Alert level values; zero is None, the value of an unset field.
 */
namespace TelroTo.OnlineServiceProxy.Models.Master.Alerts
{
    public enum AlertLevel
    {
        None = 0,

        Error = 1,

        Warning = 2,

        Success = 3,

        Information = 4,
    }
}
