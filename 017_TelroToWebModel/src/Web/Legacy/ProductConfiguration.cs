namespace TelroTo.Web.Model.Web.Legacy
{
    /// <summary>
    /// Auto-update configuration type for one supported product.
    /// </summary>
    public class ProductConfiguration
    {
        /// <summary>
        /// The product type.
        /// </summary>
        public SupportedProductType ProductType { get; set; }

        /// <summary>
        /// The auto update type
        /// </summary>
        public UpdateConfigurationType ConfigurationType { get; set; }
    }
}
