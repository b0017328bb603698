using TelroTo.Web.Model.Web.Products;
using System;

namespace TelroTo.Web.Model.Web.Updates
{
    /// <summary>
    /// Result row for one available update of a product. It carries both an int Id and a Guid
    /// ProductId, so callers must not mix the two identifiers. NewVersion is a parsed Version,
    /// while FriendlyVersionName and FriendlyUpdateSize are display strings and are not meant for
    /// comparison.
    /// </summary>
    public class CheckForUpdateProductResult
    {
        /// <summary>
        /// Product name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The version of the update that is available.
        /// </summary>
        public string FriendlyVersionName { get; set; }

        /// <summary>
        /// Severity level for end user graphical indications.
        /// </summary>
        public UpdateSeverity UpdateSeverity { get; set; }

        /// <summary>
        /// Product Id.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Product prerequisite Id.
        /// </summary>
        public int? PrerequisiteId { get; set; }

        /// <summary>
        /// Product type.
        /// </summary>
        public GpackItemType ProductType { get; set; }

        /// <summary>
        /// The version available to be installed. 
        /// </summary>
        public Version NewVersion { get; set; }

        /// <summary>
        /// Product release notes url.
        /// </summary>
        public string ReleaseNotesUrl { get; set; }

        /// <summary>
        /// Indicates if the product has be fully downloaded.
        /// </summary>
        public bool IsProductDownloaded { get; set; }

        /// <summary>
        /// Indicates if the product is required to be updated.
        /// </summary>
        public bool IsUpdateRequired { get; set; }

        /// <summary>
        /// Additional information relating to the update such as prerequisite installation or software restart.
        /// </summary>
        public UpdateOptionsInformation OptionsInfo { get; set; }

        /// <summary>
        /// Product install or download process state.
        /// </summary>
        public string State { get; set; }

        /// <summary>
        /// Product Id.
        /// </summary>
        public Guid ProductId { get; set; }

        /// <summary>
        /// The size of the update to be installed.
        /// </summary>
        public string FriendlyUpdateSize { get; set; }
    }
}
