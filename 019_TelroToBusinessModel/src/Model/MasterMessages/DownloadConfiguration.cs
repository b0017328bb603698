/*
 * The download path, carried in the configuration a master sends.
 */
namespace TelroTo.Business.Model.MasterMessages
{
    public class DownloadConfiguration
    {
        public string Path { get; set; }
    }
}
