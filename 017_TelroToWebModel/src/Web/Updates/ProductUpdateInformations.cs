using System.Collections.Generic;

namespace TelroTo.Web.Model.Web.Updates
{
    /// <summary>
    /// Contains all Gpack updates selected for a master main GUS and if its a intended to be a install only. 
    /// </summary>
    public class ProductUpdateInformations
    {
        /// <summary>
        /// Product update information for the products and additional product update information for other products.
        /// </summary>
        public List<ProductUpdateInformation> ProductUpdateInformation { get; set; }

        /// <summary>
        /// Indicates if the product are to be downloaded and installed or downloaded only.
        /// </summary>
        public bool Install { get; set; }
    }
}
