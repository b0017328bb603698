using TelroTo.Common;
using System.Xml.Serialization;

namespace TelroTo.Business.Model
{
    /// <summary>
    /// Where and how the log is kept.
    /// </summary>
    public class LogSettings
    {
        /// <summary>
        ///     Directory where the GUS log is stored.
        /// </summary>
        public string LogPath { get; set; }

        /// <summary>
        ///     Overwrite defines if the source should be overwrite.
        /// </summary>
        public bool OverwriteSettings { get; set; }

        /// <summary>
        ///     Prefix label.
        /// </summary>
        public string Prefix { get; set; }

        /// <summary>
        ///     Retention period for the log (in days).
        /// </summary>
        public int RetentionPeriod { get; set; }
    }
}
