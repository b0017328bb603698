using System.Collections.Generic;

namespace TelroTo.Business.Model.ProductModels
{
    /// <summary>
    /// The products of a machine, for the legacy product list.
    /// </summary>
    public class LocalProductsAndUpdatesResults
    {
        public string Identifier { get; set; }

        public List<LocalProductsAndUpdatesResult> LocalProductsAndUpdates { get; set; }
    }
}
