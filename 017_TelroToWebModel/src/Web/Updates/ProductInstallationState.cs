using TelroTo.Web.Model.Web.Slaves;
using TelroTo.Web.Model.Web.Products;
using System;

namespace TelroTo.Web.Model.Web.Updates
{
    /// <summary>
    /// Download or install progress for one product. InstallationState and ResultState hold enum
    /// names as strings, and ResultDetails holds the extra detail that ResultState cannot express.
    /// </summary>
    public class ProductInstallationState
    {
        /// <summary>
        /// Product Type
        /// </summary>
        public GpackItemType ProductType { get; set; }

        /// <summary>
        /// Product name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// DownloadState, see <see cref="DownloadState"/>.
        /// </summary>
        public string InstallationState { get; set; }

        /// <summary>
        /// End package result state, see <see cref="GusUpdateResultState"/>.
        /// </summary>
        public string ResultState { get; set; }


        /// <summary>
        /// New version of the product.
        /// </summary>
        public Version NewVersion { get; set; }

        /// <summary>
        /// Friendly version for the product.
        /// </summary>
        public string FriendlyVersion { get; set; }

        /// <summary>
        /// Finished installation details.
        /// This can be used to diferenciate between different success states, since GusUpdateResultState only contains the success state.
        /// </summary>
        public string ResultDetails { get; set; }

        /// <summary>
        /// Identifier to the product.
        /// </summary>
        public Guid ProductId { get; set; }
    }
}
