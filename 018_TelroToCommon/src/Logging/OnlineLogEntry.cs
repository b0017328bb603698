namespace TelroTo.Common.Logging
{
    /// <summary>
    /// A log entry to send to the online service; its properties match the online model by name.
    /// </summary>
    public class OnlineLogEntry
    {
        public Modules ModuleId { get; set; }

        public LogSeverityLevel Level { get; set; }

        public string Message { get; set; }

        public string InnerMessage { get; set; }

        /// <summary>
        /// The exception as text.
        /// </summary>
        public string Exception { get; set; }
    }
}
