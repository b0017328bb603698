using TelroTo.Web.Model.Web.Products;
using System.Collections.Generic;
using System;


namespace TelroTo.Web.Model.Web.Updates
{
    /// <summary>
    /// One product found on a machine, with the updates that apply to it. ProductNotes starts
    /// empty, but Updates starts null unless it is assigned.
    /// </summary>
    public class LocalProductsAndUpdatesResult
    {
        /// <summary>
        /// The version of the product currently installed on the machine.
        /// </summary>
        public string FriendlyVersionName { get; set; }

        /// <summary>
        /// The name of the installed product.
        /// </summary>
        public string ProductName { get; set; }

        /// <summary>
        /// The id of the update present to this API.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// The version of the product installed on the machine.
        /// </summary>
        public Version InstalledVersion { get; set; }

        /// <summary>
        /// The type of the product.
        /// </summary>
        public GpackItemType ProductType { get; set; }

        /// <summary>
        /// A list containing the updates available for the product.
        /// </summary>
        public List<CheckForUpdateProductResult> Updates { get; set; }

        /// <summary>
        /// A list containing the notes that appear near the product.
        /// </summary>
        public IEnumerable<string> ProductNotes { get; set; } = new List<string>();

        /// <summary>
        /// The product Id for the product found locally on the machine.
        /// </summary>
        public Guid ProductId { get; set; }
    }
}
