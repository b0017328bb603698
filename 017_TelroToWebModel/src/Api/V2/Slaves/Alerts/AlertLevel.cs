/*
 * Alert levels with explicit values 0 to 4, from None through Information.
 */
namespace TelroTo.Web.Model.Api.V2.Slaves.Alerts
{
    public enum AlertLevel
    {
        None = 0,
        Error = 1,
        Warning = 2,
        Success = 3,
        Information = 4
    }
}
