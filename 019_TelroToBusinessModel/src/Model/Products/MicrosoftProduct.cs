namespace TelroTo.Business.Model.Products
{
    /// <summary>
    /// A Microsoft product.
    /// </summary>
    public class MicrosoftProduct : Product
    {

    }
}
