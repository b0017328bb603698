using System.Collections.Generic;
using TelroTo.Web.Model.Web.Products;

namespace TelroTo.Web.Model.Web.Updates
{
    /// <summary>
    /// One selected update given by its Gpack Id and type, with optional free-form key and value
    /// data. That data may be null.
    /// </summary>
    public class ProductUpdateInformation
    {
        /// <summary>
        /// Gpack Id.
        /// </summary>
        public int Id { get; set; }
        
        /// <summary>
        /// Product type.
        /// </summary>
        public GpackItemType Type { get; set; }

        /// <summary>
        /// Additional information associated for a product update.
        /// </summary>
        public Dictionary<string, string> AdditionnalInformation { get; set; }
    }
}
