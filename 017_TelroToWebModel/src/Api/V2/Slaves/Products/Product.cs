using System;

using TelroTo.Web.Model.Api.V2.Slaves.Products.JsonConverters;

using Newtonsoft.Json;

namespace TelroTo.Web.Model.Api.V2.Slaves.Products
{
   
    /// <summary>
    /// Describe an product info.
    /// </summary>
    [JsonConverter(typeof(ProductConverter))]
    public abstract class Product
    {
        #region Properties

        /// <summary>
        /// Name of the product.
        /// </summary>
        public string? Name { get; set; }

        /// <summary>
        /// Product id.
        /// </summary>
        public string? Id { get; set; }

        /// <summary>
        /// Version of the product.
        /// </summary>
        public string? Version { get; set; }

        #endregion Properties
    }
}
