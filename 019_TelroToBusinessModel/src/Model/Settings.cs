namespace TelroTo.Business.Model
{
    /// <summary>
    /// Settings of the update service exposed through the API.
    /// </summary>
    public class Settings
    {
        public int SecurityCenterRestPort { get; set; }

        public string DownloadFolderPath { get; set; }

        public bool EnableAutomaticUpdates { get; set; }

        public bool EnableRemoteAccess { get; set; }
    }
}
