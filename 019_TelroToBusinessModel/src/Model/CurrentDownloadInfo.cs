using TelroTo.Business.Model.Items;

namespace TelroTo.Business.Model
{
    /// <summary>
    /// The gpack item this machine is downloading now.
    /// </summary>
    public class CurrentDownloadInfo
    {
        public GpackItem GpackItem { get; set; }
    }
}
