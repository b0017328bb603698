namespace TelroTo.OnlineServiceProxy.Models
{
    /// <summary>
    ///     Represents information about the current download
    /// </summary>
    public class CurrentDownloadInfo
    {
        /// <summary>
        /// The Download Url of the file that this machine is trying to save locally.
        /// </summary>
        public string DownloadUrl { get; set; }

        /// <summary>
        /// Id (sku) of the GPack that this machine is trying to save locally.
        /// </summary>
        public int GpackId { get; set; }

        /// <summary>
        /// Regex of the file that this machine is trying to save locally.
        /// </summary>
        public string GpackNameRegex { get; set; }
    }
}
