namespace TelroTo.Business.Model.ProductModels
{
    /// <summary>
    /// The products to update on one slave.
    /// </summary>
    public class SlaveProductUpdateInformations
    {
        public string Id { get; set; }

        public ProductUpdateInformations ProductUpdateInformations { get; set; }
    }
}
