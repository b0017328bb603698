/*
 * Holds one log entry: the module and severity level plus message, inner message and exception as
 * text.
 */
using TelroTo.Common;

namespace TelroTo.OnlineServiceProxy.Models
{
    using System;

    public class GusLog
    {        
        public Modules ModuleId { get; set; }

        public LogSeverityLevel Level { get; set; }

        public string Message { get; set; }

        public string InnerMessage { get; set; }

        public string Exception { get; set; }
    }
}
