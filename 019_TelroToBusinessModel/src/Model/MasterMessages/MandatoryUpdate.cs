namespace TelroTo.Business.Model.MasterMessages
{
    /// <summary>
    /// A mandatory update.
    /// </summary>
    public class MandatoryUpdate : Update
    {

    }
}
