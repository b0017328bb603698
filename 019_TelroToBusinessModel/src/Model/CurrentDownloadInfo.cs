using TelroTo.Business.Model.Items;

namespace TelroTo.Business.Model
{
    /// <summary>
    /// The gpack item a GUS is downloading now, as far as another GUS knows it: its id and its
    /// download address.
    /// </summary>
    public class CurrentDownloadInfo
    {
        public CurrentDownloadInfo(string downloadUrl, int gpackId)
        {
            GpackItem = new GpackItem
            {
                DownloadUrl = downloadUrl,
                Id = gpackId
            };
        }

        public GpackItem GpackItem { get; }
    }
}
