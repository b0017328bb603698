namespace TelroTo.Business.Model.MasterMessages
{
    /// <summary>
    /// The master asks the slave to download updates.
    /// </summary>
    public class DownloadProductUpdateMessage : ProductUpdateMessage
    {
    }
}
