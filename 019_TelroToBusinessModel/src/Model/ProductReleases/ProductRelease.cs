using System;

namespace TelroTo.Business.Model.ProductReleases
{
    /// <summary>
    /// A release of a product: its version and its name.
    /// </summary>
    public class ProductRelease
    {
        public Guid ProductId { get; set; }

        public Version Version { get; set; }

        public string Name { get; set; }
    }
}
