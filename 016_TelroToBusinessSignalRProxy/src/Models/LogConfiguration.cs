/*
 * Wire model for the log path and retention days, mapped to the domain type.
 */
namespace TelroTo.Business.SignalRProxy.Models
{
    public class LogConfiguration
    {
        public string Path { get; set; }
        public int RetentionDays { get; set; }
    }
}
