/*
 * A GUS log entry: the source module, a severity level, the message, an inner message and the
 * exception text.
 */
using TelroTo.Common;

namespace TelroTo.OnlineServiceProxy.Models.Online
{
    public class GusLog
    {
        public Modules ModuleId { get; set; }

        public LogSeverityLevel Level { get; set; }
        
        public string Message { get; set; }
        
        public string InnerMessage { get; set; }
        
        public string Exception { get; set; }
    }
}
