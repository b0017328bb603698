namespace TelroTo.Web.Model.Web.Products
{
    /// <summary>
    /// A note shown for one product type.
    /// </summary>
    public class ProductNote
    {
        /// <summary>
        /// Note content.
        /// </summary>
        public string Note { get; set; }
        /// <summary>
        /// The product type.
        /// </summary>
        public GpackItemType ProductType { get; set; }

    }
}
