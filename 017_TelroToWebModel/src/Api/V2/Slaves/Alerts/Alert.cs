/*
 * Plain data holder pairing an alert message with its level.
 */
namespace TelroTo.Web.Model.Api.V2.Slaves.Alerts
{
    public class Alert
    {
        #region Properties

        public string? Message { get; set; }
        public AlertLevel Level { get; set; }

        #endregion
    }
}
