using System.Collections.Generic;
using TelroTo.Common;

namespace TelroTo.Business.Model.ProductModels
{
    /// <summary>
    /// Warnings about updating a product.
    /// </summary>
    public class ProductWarnings
    {
        public GpackItemType ProductType { get; set; }

        public List<string> Warnings { get; set; }
    }
}
