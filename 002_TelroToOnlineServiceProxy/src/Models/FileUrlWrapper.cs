/*
 * Wraps a single file URL, set once through the constructor.
 */
namespace TelroTo.OnlineServiceProxy.Models
{
    public class FileUrlWrapper
    {
        public string FileUrl { get; set; }

        public FileUrlWrapper(string fileUrl)
        {
            FileUrl = fileUrl;
        }
    }
}
