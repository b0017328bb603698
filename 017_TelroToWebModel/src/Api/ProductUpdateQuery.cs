using System;

namespace TelroTo.Web.Model.Api
{
    /// <summary>
    /// Both arrays start empty, so an omitted filter arrives as an empty array rather than null.
    /// </summary>
    public class ProductUpdateQuery
    {
        /// <summary>
        /// The gpack identifier.
        /// </summary>
        public int[] GpackIds { get; set; } = new int[0];

        /// <summary>
        /// The product identifier.
        /// </summary>
        public Guid[] ProductIds { get; set; } = new Guid[0];
    }
}
