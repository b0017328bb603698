namespace TelroTo.Business.Model.MasterMessages
{
    /// <summary>
    /// An update to install.
    /// </summary>
    public class InstallUpdate : Update
    {

    }
}
