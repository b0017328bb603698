namespace TelroTo.Business.Model.DownloadRequests
{
    /// <summary>
    /// Progress of a download request.
    /// </summary>
    public class DownloadState
    {
        public DownloadStatus Status { get; set; }

        public DownloadResult Result { get; set; }

        public double? ProgressPercentage { get; set; }
    }
}
