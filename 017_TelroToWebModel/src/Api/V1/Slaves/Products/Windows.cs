using TelroTo.Web.Model.Api.V1.Slaves.Products.Attributes;
using System;

namespace TelroTo.Web.Model.Api.V1.Slaves.Products
{
    /// <summary>
    /// Describe the Windows product info.
    /// </summary>
    [ProductType(Types = new[] {
        ProductType.Windows
    })]
    public class Windows : MicrosoftProduct
    {
        #region Properties

        /// <summary>
        /// Updates release id.
        /// </summary>
        public string? ReleaseId { get; set; }

        /// <summary>
        /// Architecture bitness.
        /// </summary>
        public string? Bitness { get; set; }

        /// <summary>
        /// WinOs Installation Type: Server or WorkStation.
        /// </summary>
        public string? InstallationType { get; set; }

        /// <summary>
        /// WinOs Edition: Enterprise
        /// </summary>
        public string? EditionId { get; set; }
        #endregion
    }
}
