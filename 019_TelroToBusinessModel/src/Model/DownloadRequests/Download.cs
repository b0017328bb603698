namespace TelroTo.Business.Model.DownloadRequests
{
    /// <summary>
    /// The gpack to download.
    /// </summary>
    public class Download
    {
        public int Id { get; set; }
    }
}
