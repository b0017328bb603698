using TelroTo.Web.Model.Web.Updates.UpdateSelection;
using System;
using System.Collections.Generic;

namespace TelroTo.Web.Model.Web.Products.UpdateSelection
{
    /// <summary>
    /// A product with its updates. Updates starts as an empty collection.
    /// </summary>
    public class Product
    {
        /// <summary>
        /// The product id.
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// The list of the product updates.
        /// </summary>
        public IReadOnlyCollection<Update> Updates { get; set; } = new List<Update>();
    }
}
