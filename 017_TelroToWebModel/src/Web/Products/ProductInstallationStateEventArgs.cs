using TelroTo.Web.Model.Web.Updates;
using System;
using System.Collections.Generic;

namespace TelroTo.Web.Model.Web.Products
{
    /// <summary>
    /// Event data carrying the installation states for one identifier.
    /// </summary>
    public class ProductInstallationStateEventArgs : EventArgs
    {
        /// <summary>
        /// Backing field for Identifier. The constructor fills it through the setter, so it is
        /// never null after construction.
        /// </summary>
        private string _identifier;

        /// <summary>
        ///  A list of products download and installations state.
        /// </summary>
        public List<ProductInstallationState> UpdateItems { get; private set; }

        /// <summary>
        /// The identifier.
        /// </summary>
        public string Identifier
        {
            // The getter returns the value that was normalised when it was assigned.
            get => _identifier;
            // A null identifier becomes empty, and any other value is upper-cased.
            set => _identifier = value == null ? string.Empty : value.ToUpper();
        }


        /// <summary>
        /// Class containing a list of products and its update with its state.
        /// </summary>
        /// <param name="identifier">The Id</param>
        /// <param name="updateItems">A list of products download and installations state</param>
        public ProductInstallationStateEventArgs(string identifier, List<ProductInstallationState> updateItems)
        {
            // Assigning through the property applies the upper-casing.
            Identifier = identifier;
            // The list is stored as given, so later changes to it by the caller are visible here.
            UpdateItems = updateItems;
        }
    }
}
