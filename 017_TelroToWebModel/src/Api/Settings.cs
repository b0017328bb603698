namespace TelroTo.Web.Model.Api
{
    /// <summary>
    /// Web API settings. EnableAutomaticUpdates covers both downloads and installation.
    /// </summary>
    public class Settings
    {
        /// <summary>
        /// The security center REST port.
        /// </summary>
        public int SecurityCenterRestPort { get; set; }

        /// <summary>
        /// The path to the folder where the updates will be downloaded.
        /// </summary>
        public string DownloadFolderPath { get; set; }

        /// <summary>
        /// Whether to enable downloads and/or installation.
        /// </summary>
        public bool EnableAutomaticUpdates { get; set; }

        /// <summary>
        /// Whether to enable remote access to the web API.
        /// </summary>
        public bool EnableRemoteAccess { get; set; }
    }
}
