using TelroTo.Web.Model.Api.V2.Slaves.Updates.JsonConverters;
using TelroTo.Web.Model.Web.Updates;
using Newtonsoft.Json;
using System;

namespace TelroTo.Web.Model.Api.V2.Slaves.Updates
{
    /// <summary>
    /// UpdateConverter handles the serialization of this type, because the abstract base cannot be
    /// deserialized directly. New subtypes must be known to that converter. Version is a string
    /// meant for comparison, and FileSize is in bytes as a long.
    /// </summary>
    [JsonConverter(typeof(UpdateConverter))]
    public abstract class Update
    {
        /// <summary>
        /// The unique software identifier.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// The hash of the software.
        /// </summary>
        public string Hash { get; set; }

        /// <summary>
        /// The name of the software.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The display name of the update.
        /// </summary>
        public string DisplayName { get; set; }

        /// <summary>
        /// The version of the software used to compare two versions of software in order to determine if the software is newer or older than another software.
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// The software type associated to the source of the update, for example: SecurityCenter.
        /// </summary>
        public UpdateType Type { get; set; }

        /// <summary>
        /// The severity of the update determining the color code displayed to the end user for the update.
        /// </summary>
        public UpdateSeverity Severity { get; set; }

        /// <summary>
        /// The URL path to download this update.
        /// </summary>
        public string DownloadUrl { get; set; }

        /// <summary>
        /// Release notes link.
        /// </summary>
        public string ReleaseNotesUrl { get; set; }

        /// <summary>
        /// The prerequisite update to install prior to installing this update.
        /// </summary>
        public PrerequisiteUpdate Prerequisite { get; set; }

        /// <summary>
        /// Whether this update may be skipped or not by the end user.
        /// </summary>
        public bool IsUpdateRequired { get; set; }

        /// <summary>
        /// End user dialog parametrization options for the installation of this update.
        /// </summary>
        public UpdateOptionsInformation OptionsInfo { get; set; }

        /// <summary>
        /// The update state.
        /// </summary>
        public UpdateState State { get; set; }

        /// <summary>
        /// Installation file size.
        /// </summary>
        public long FileSize { get; set; }

        /// <summary>
        /// The product identifier.
        /// </summary>
        public Guid ProductId { get; set; }
    }
}
