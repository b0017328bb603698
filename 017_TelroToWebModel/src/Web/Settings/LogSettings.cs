namespace TelroTo.Web.Model.Web.Settings
{
    /// <summary>
    /// Log folder, retention and prefix. RetentionPeriod counts days, so 7 keeps a week of logs. An
    /// empty Prefix means that no prefix is set.
    /// </summary>
    public class LogSettings
    {
        /// <summary>
        /// True if the settings would be overwritten when installing a GUS update, else False.
        /// </summary>
        public bool OverwriteSettings { get; set; }

        /// <summary>
        /// The folder path where the logs are stored.
        /// </summary>
        public string LogPath { get; set; }

        /// <summary>
        /// Maximum number of days to keep logs in the log folder.
        /// </summary>
        public int RetentionPeriod { get; set; }

        /// <summary>
        /// Prefix to append at the start the log file.
        /// </summary>
        /// <remarks>Empty string if no prefix is set.</remarks>
        public string Prefix { get; set; }
    }
}
