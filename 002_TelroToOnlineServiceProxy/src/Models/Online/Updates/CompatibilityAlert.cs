/*
 * A compatibility alert's message with its severity.
 */
namespace TelroTo.OnlineServiceProxy.Models.Online.Updates
{
    public class CompatibilityAlert
    {
        public string Message { get; set; }
        public CompatibilityAlertSeverity Severity { get; set; }
    }
}
