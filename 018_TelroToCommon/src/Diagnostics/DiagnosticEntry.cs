using System;

namespace TelroTo.Common.Diagnostics
{
    /// <summary>
    /// Result of one diagnostic check of the update service.
    /// </summary>
    public class DiagnosticEntry
    {
        /// <summary>
        /// Number of the check, grouped by hundred-thousands (2xxxxx system, 3xxxxx updates,
        /// 4xxxxx reports, 5xxxxx firmware, 6xxxxx other) as in the web model's codes.
        /// </summary>
        public int Code { get; set; }

        public DiagnosticType Type { get; set; }

        public DateTime Timestamp { get; set; }
    }
}
