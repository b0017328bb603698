using TelroTo.Web.Model.Api.V1.Slaves.Updates.JsonConverters;

using Newtonsoft.Json;

namespace TelroTo.Web.Model.Api.V1.Slaves.Updates
{ 
    /// <summary>
    /// Describe an update info.
    /// </summary>
    [JsonConverter(typeof(UpdateConverter))]
    public abstract class Update
    {
        #region Properties

        /// <summary>
        /// Id associate to the update in the GCAT.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Hash of the update.
        /// </summary>
        public string? Hash { get; set; }

        /// <summary>
        /// Name of the update.
        /// </summary>
        public string? Name { get; set; }

        /// <summary>
        /// Name to display in the UI.
        /// </summary>
        public string? DisplayName { get; set; }

        /// <summary>
        /// Version of the update.
        /// </summary>
        public string? Version { get; set; }

        /// <summary>
        /// Type of the update.
        /// </summary>
        public UpdateType Type { get; set; }

        /// <summary>
        /// Severity of the update.
        /// </summary>
        public UpdateSeverity Severity { get; set; }

        /// <summary>
        /// URL to download the update.
        /// </summary>
        public string? DownloadUrl { get; set; }

        /// <summary>
        /// URL to the release notes.
        /// </summary>
        public string? ReleaseNotesUrl { get; set; }

        /// <summary>
        /// Optional Prerequisite information
        /// </summary>
        public PrerequisiteUpdate? Prerequisite { get; set; }

        /// <summary>
        /// Indicates whether this update is pre-selected and should be installed/uninstalled when performing the update.
        /// </summary>
        public bool IsUpdateRequired { get; set; }

        /// <summary>
        /// Options information for this update
        /// </summary>
        public UpdateOptionsInformation? OptionsInfo { get; set; }

        /// <summary>
        /// State of the update.
        /// </summary>
        public UpdateState? State { get; set; }

        /// <summary>
        /// File size
        /// </summary>
        public long FileSize { get; set; }

        #endregion Properties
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

    /// <summary>
    /// Describes an update state.
    /// </summary>
    public class UpdateState
    {
        #region Properties

        /// <summary>
        /// Operation on the update
        /// </summary>
        public UpdateOperation Operation { get; set; }

        /// <summary>
        /// Status of the operation on this update.
        /// </summary>
        public UpdateStatus Status { get; set; }

        /// <summary>
        /// Result information for specified operation.
        /// </summary>
        public UpdateOperationResult Result { get; set; }

        /// <summary>
        /// The progress as a percentage
        /// </summary>
        public double? ProgressPercentage { get; set; }

        #endregion Properties
    }
}
