/*
 * Wire model for the download path, mapped to the domain DownloadConfiguration.
 */
namespace TelroTo.Business.SignalRProxy.Models
{
    public class DownloadConfiguration
    {
        public string Path { get; set; }
    }
}
