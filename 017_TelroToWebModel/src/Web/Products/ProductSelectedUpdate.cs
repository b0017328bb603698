using System;

namespace TelroTo.Web.Model.Web.Products
{
    /// <summary>
    /// One row of update selection, where IsUpdateChecked holds the state of the checkbox.
    /// </summary>
    public class ProductSelectedUpdate
    {
        /// <summary>
        /// The friendly version.
        /// </summary>
        public string FriendlyVersion { get; set; }

        /// <summary>
        /// The Gpack ID.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// State of the checkbox
        /// </summary>
        public bool IsUpdateChecked { get; set; }

        /// <summary>
        /// The product type.
        /// </summary>
        public GpackItemType ProductType { get; set; }

        /// <summary>
        /// The product version.
        /// </summary>
        public Version Version { get; set; }
    }
}
