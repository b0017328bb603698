using System;

namespace TelroTo.Web.Model.Web.Products
{
    /// <summary>
    /// Gpack version entry that carries both the int Gpack Id and the Guid ProductId.
    /// </summary>
    public class ProductVersion
    {
        /// <summary>
        /// The Gpack Id.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// The product name.
        /// </summary>
        public string ProductName { get; set; }

        /// <summary>
        /// The product type.
        /// </summary>
        public GpackItemType ProductType { get; set; }

        /// <summary>
        /// The product version.
        /// </summary>
        public Version Version { get; set; }

        /// <summary>
        /// The friendly product version.
        /// </summary>
        public string FriendlyVersion { get; set; }

        /// <summary>
        /// The product Id related to the Gpack.
        /// </summary>
        public Guid ProductId { get; set; }
    }
}
