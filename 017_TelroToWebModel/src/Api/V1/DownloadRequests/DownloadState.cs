/*
 * A download status with a progress percentage that may be null.
 */
namespace TelroTo.Web.Model.Api.V1.DownloadRequests
{
    public class DownloadState
    {
        public DownloadStatus Status {get;set;}

        public double? ProgressPercentage {get;set;}
    }
}
