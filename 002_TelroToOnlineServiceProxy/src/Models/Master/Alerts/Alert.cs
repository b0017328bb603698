/*
 * An alert message together with its AlertLevel.
 */
namespace TelroTo.OnlineServiceProxy.Models.Master.Alerts
{
    public class Alert
    {
        public string Message { get; set; }

        public AlertLevel Level { get; set; }
    }
}
