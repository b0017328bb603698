using System;
using System.Runtime.InteropServices;
using TelroTo.OnlineServiceProxy.Models.Master.Alerts;
using TelroTo.OnlineServiceProxy.Models.Master.States;
using TelroTo.OnlineServiceProxy.Models.Online.Updates;
using Newtonsoft.Json;

namespace TelroTo.OnlineServiceProxy.Models.Master.Updates
{
    /// <summary>
    /// Master-side copy of the online Update with an added State; it has no converter, so it cannot
    /// be read directly as the abstract type.
    /// </summary>
    public abstract class Update
    {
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

        public bool IsUpdateRequired { get; set; }
        
        public UpdateOptionsInformation OptionsInfo { get; set; }
        
        /// <summary>
        /// Per-update progress that the online model does not carry.
        /// </summary>
        public UpdateState State { get; set; }
        
        public long FileSize { get; set; }
        
        public Guid ProductId { get; set; }
    }
}
