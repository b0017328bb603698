namespace TelroTo.Business.Model.Products
{
    /// <summary>
    /// A Lantedor product.
    /// </summary>
    public class LantedorProduct : Product
    {
        public string InstallLocation { get; set; }
    }
}
