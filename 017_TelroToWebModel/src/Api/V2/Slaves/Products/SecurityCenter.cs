using TelroTo.Web.Model.Api.V2.Slaves.Products.Attributes;

using System;
using System.Collections.Generic;

namespace TelroTo.Web.Model.Api.V2.Slaves.Products
{
    /// <summary>
    /// Describe an Security center product info.
    /// </summary>
    [ProductId(Ids = new[] {
        // Security Center Installer
        "E57D5C53-B716-4489-9675-3A6ED4769D0D"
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
