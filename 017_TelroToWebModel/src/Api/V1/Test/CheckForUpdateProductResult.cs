using System;

namespace TelroTo.Web.Model.Api.V1.Test
{
    /// <summary>
    /// Object encapsulating CheckForUpdateProduct results.
    /// </summary>
    public class CheckForUpdateProductResult
    {
        #region Properties

        /// <summary>
        /// Name of the product.
        /// </summary>
        public string? Name { get; set; }

        /// <summary>
        /// Version description, for display like.
        /// </summary>
        public string? FriendlyVersionName { get; set; }

        /// <summary>
        /// Update severity.
        /// </summary>
        public UpdateSeverity UpdateSeverity { get; set; }

        /// <summary>
        /// Id associated to the product in the GCAT.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Id associated to the prerequisite in the GCAT.
        /// Some updates have prerequisites (eg: installer or other updates), so when we check
        /// information for a product, we need to be able to tell which info is related
        /// to the prerequisite.
        /// </summary>
        public int? PrerequisiteId { get; set; }

        /// <summary>
        /// Product type.
        /// </summary>
        public GpackItemType ProductType { get; set; }

        /// <summary>
        /// Version of the product.
        /// </summary>
        public Version? NewVersion { get; set; }

        /// <summary>
        /// URL to the release notes.
        /// </summary>
        public string? ReleaseNotesUrl { get; set; }

        /// <summary>
        /// Indicates if the prerequisite of this product has already been downloaded.
        /// </summary>
        public bool IsProductDownloaded { get; set; }

        /// <summary>
        /// Indicates if the prerequisite of this product requires update.
        /// </summary>
        public bool IsUpdateRequired { get; set; }

        /// <summary>
        /// Options information
        /// </summary>
        public UpdateOptionsInformation? OptionsInfo { get; set; }

        /// <summary>
        /// Product state.
        /// </summary>
        public string? State { get; set; }

        #endregion
    }

    /// <summary>
    /// Options for update.
    /// </summary>
    public class UpdateOptionsInformation
    {
        #region Properties

        /// <summary>
        /// Latest update options.
        /// </summary>
        public UpdateOptions Options { get; set; }

        /// <summary>
        /// Message containing information about latest update options.
        /// Eg:  download only was requested.
        /// </summary>
        public string? Message { get; set; }

        #endregion

    }
}
