using TelroTo.Web.Model.Api.V1.Slaves.Products.Attributes;

using System;
using System.Collections.Generic;

namespace TelroTo.Web.Model.Api.V1.Slaves.Products
{
    /// <summary>
    /// Describe an Security center product info.
    /// </summary>
    [ProductType(Types = new[] {
        ProductType.SecurityCenter
    })]
    public class SecurityCenter : LantedorProduct
    {
        #region Properties

        /// <summary>
        /// All installed features.
        /// </summary>
        public IEnumerable<string>? InstalledFeatures { get; set; }

        /// <summary>
        /// Security Center mode.
        /// </summary>
        public SecurityCenterMode Mode { get; set; }

        /// <summary>
        /// ServerId
        /// </summary>
        public Guid? ServerId { get; set; }

        #endregion Properties
    }
}
