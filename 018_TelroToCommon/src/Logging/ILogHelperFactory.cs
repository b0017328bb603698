namespace TelroTo.Common.Logging
{
    /// <summary>
    /// Creates the named loggers of the update service.
    /// </summary>
    public interface ILogHelperFactory
    {
        /// <summary>
        /// Creates a logger whose entries carry the given name (usually the calling class).
        /// </summary>
        ILoggerHelper CreateLoggerHelper(string name);
    }
}
