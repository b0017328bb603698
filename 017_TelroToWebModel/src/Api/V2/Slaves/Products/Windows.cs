using TelroTo.Web.Model.Api.V2.Slaves.Products.Attributes;
using System;

namespace TelroTo.Web.Model.Api.V2.Slaves.Products
{
    /// <summary>
    /// Describe the Windows product info.
    /// </summary>
    [ProductId(Ids = new[] {
        // Windows
        "4600F17C-9C6A-4DF0-B438-CD09CE5A6DE6"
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
