namespace TelroTo.Web.Model.Web.Settings
{
    /// <summary>
    /// Download folder, and whether a GUS update may overwrite that folder.
    /// </summary>
    public class DownloadSettings
    {
        /// <summary>
        /// The folder path where the software updates are downloaded.
        /// </summary>
        public string DownloadPath { get; set; }

        /// <summary>
        /// True if the settings would be overwritten when installing a GUS update, else False.
        /// </summary>
        public bool OverwriteSettings { get; set; }
    }
}
