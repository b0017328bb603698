namespace TelroTo.Business.Model
{
    /// <summary>
    /// Download location settings for packages.
    /// </summary>
    public class DownloadSettings
    {
        /// <summary>
        ///     Directory where the downloaded packages are stored.
        /// </summary>
        public virtual string DownloadPath { get; set; }

        /// <summary>
        ///     Overwrite defines if the source should be overwrite.
        /// </summary>
        public virtual bool OverwriteSettings { get; set; }
    }
}
