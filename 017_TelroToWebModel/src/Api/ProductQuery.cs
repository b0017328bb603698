using TelroTo.Web.Model.Api.DataAnnotations;
using System;

namespace TelroTo.Web.Model.Api
{
    /// <summary>
    /// The NotNull attribute rejects null, and an empty array is still accepted.
    /// </summary>
    public class ProductQuery
    {
        /// <summary>
        /// The unique identifiers of the product.
        /// </summary>
        [NotNull]
        public Guid[] ProductIds { get; set; } = new Guid[0];
    }
}
