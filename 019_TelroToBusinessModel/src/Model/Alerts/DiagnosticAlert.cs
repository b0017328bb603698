using System;

namespace TelroTo.Business.Model.Alerts
{
    /// <summary>
    /// An alert raised by a diagnostic of the update service.
    /// </summary>
    public class DiagnosticAlert : Alert
    {
        public int Id { get; set; }

        public DateTime Timestamp { get; set; }
    }
}
