namespace TelroTo.Business.Model.Updates
{
    /// <summary>
    /// An update of a Microsoft product.
    /// </summary>
    public class MicrosoftUpdate : Update
    {

    }
}
