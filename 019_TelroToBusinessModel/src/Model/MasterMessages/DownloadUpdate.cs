namespace TelroTo.Business.Model.MasterMessages
{
    /// <summary>
    /// An update to download.
    /// </summary>
    public class DownloadUpdate : Update
    {

    }
}
