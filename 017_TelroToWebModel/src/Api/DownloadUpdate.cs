namespace TelroTo.Web.Model.Api
{
    /// <summary>
    /// Option for downloading a single update.
    /// </summary>
    public class DownloadUpdate
    {
        /// <summary>
        /// True to download the pre-requisites.
        /// </summary>
        public bool IncludePrerequisites { get; set; }
    }
}
