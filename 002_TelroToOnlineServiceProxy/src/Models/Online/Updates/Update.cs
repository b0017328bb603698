using System;
using TelroTo.OnlineServiceProxy.Models.Master.Alerts;
using Newtonsoft.Json;

namespace TelroTo.OnlineServiceProxy.Models.Online.Updates
{
    /// <summary>
    /// Any read of an Update, including inside lists, goes through UpdateConverter.
    /// </summary>
    [JsonConverter(typeof(JsonConverters.UpdateConverter))]
    public abstract class Update
    {
        /// <summary>
        /// Id of the update, as used to pick it in SelectedUpdateIds.
        /// </summary>
        public int Id { get; set; }
        
        /// <summary>
        ///     File Hash
        /// </summary>
        public string Hash { get; set; }

        /// <summary>
        ///     Name
        /// </summary>
        public string Name { get; set; }
        
        /// <summary>
        /// Name to be display, should default to null.
        /// </summary>
        public string DisplayName { get; set; }

        /// <summary>
        ///     Version Format [Major.Minor.Revision.Build]
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        ///     Update Type
        /// </summary>
        public UpdateType Type { get; set; }

        /// <summary>
        ///     Update Severity (Security, Critical Update,...)
        /// </summary>
        public UpdateSeverity Severity { get; set; }

        /// <summary>
        ///     File Url we should use to download the update
        /// </summary>
        public string DownloadUrl { get; set; }

        public string ReleaseNotesUrl { get; set; }

        /// <summary>
        ///     Prerequisite Update
        /// </summary>
        public PrerequisiteUpdate Prerequisite { get; set; }

        /// <summary>
        /// Marks updates that are mandatory rather than optional.
        /// </summary>
        public bool IsUpdateRequired { get; set; }
        
        public UpdateOptionsInformation OptionsInfo { get; set; }
     
        /// <summary>
        /// Size in bytes of the file at DownloadUrl.
        /// </summary>
        public long FileSize { get; set; }
     
        public Guid ProductId { get; set; }
    }
}
