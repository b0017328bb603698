namespace TelroTo.Common
{
    /// <summary>
    /// Severity of a log entry sent to the online service, one per logger level.
    /// </summary>
    public enum LogSeverityLevel
    {
        Debug,
        Information,
        Warning,
        Error
    }
}
