/*
 * Compatibility alert severity, rising in value from Information 1 to Error 3.
 */
namespace TelroTo.OnlineServiceProxy.Models.Online.Updates
{
    public enum CompatibilityAlertSeverity
    {
        None = 0,

        Information = 1,

        Warning = 2,

        Error = 3
    }
}
