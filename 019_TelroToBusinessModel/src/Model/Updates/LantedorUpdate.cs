namespace TelroTo.Business.Model.Updates
{
    /// <summary>
    /// An update of a Lantedor product.
    /// </summary>
    public class LantedorUpdate : Update
    {

    }
}
