using System;

namespace TelroTo.Web.Model.Api.V2.Slaves.Products.Attributes
{
    /// <summary>
    /// Attribute containing the supported product ids.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ProductIdAttribute : Attribute
    {
        /// <summary>
        /// The supported product ids.
        /// </summary>
        public string[]? Ids { get; set; }
    }
}
