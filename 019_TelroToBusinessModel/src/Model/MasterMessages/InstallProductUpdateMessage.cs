namespace TelroTo.Business.Model.MasterMessages
{
    /// <summary>
    /// The master asks the slave to install updates.
    /// </summary>
    public class InstallProductUpdateMessage : ProductUpdateMessage
    {
    }
}
