using System;

namespace TelroTo.Business.Model.Products
{
    /// <summary>
    /// How the online service recognises a product.
    /// </summary>
    public class ProductBlueprint
    {
        public Guid Id { get; set; }

        public string Regex { get; set; }

        public string Name { get; set; }

        public bool HiddenFromUI { get; set; }
    }
}
