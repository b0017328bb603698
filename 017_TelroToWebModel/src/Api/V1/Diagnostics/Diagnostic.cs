/*
 * One diagnostic result: which check ran, the type of its outcome, and when it was recorded.
 */
using System;

namespace TelroTo.Web.Model.Api.V1.Diagnostics
{
    public class Diagnostic
    {
        public DiagnosticCode Code { get; set; }

        public DiagnosticType Type { get; set; }

        public DateTime Timestamp { get; set; }
    }
}
