namespace TelroTo.Business.Model.Alerts
{
    /// <summary>
    /// An alert shown for a machine.
    /// </summary>
    public class Alert
    {
        public string Message { get; set; }

        public AlertLevel Level { get; set; }
    }
}
