namespace TelroTo.Web.Model.Web.Alerts
{
    /// <summary>
    /// A single alert. Timestamp is a string, so ordering by it depends on the format the sender
    /// uses.
    /// </summary>
    public class Alert
    {
        /// <summary>
        /// The alert's id.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// The alert's message.
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// The alert's severity level.
        /// </summary>
        public AlertLevel Level { get; set; }

        /// <summary>
        /// The time the alert was created.
        /// </summary>
        public string Timestamp { get; set; }   
    }
}
