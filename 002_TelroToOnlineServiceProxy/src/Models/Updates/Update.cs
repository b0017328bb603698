using TelroTo.OnlineServiceProxy.JsonConverters;
using Newtonsoft.Json;

namespace TelroTo.OnlineServiceProxy.Models.Updates
{

    /// <summary>
    /// UpdateConverter picks the subclass when reading JSON, because this class is abstract and
    /// cannot be created directly.
    /// </summary>
    [JsonConverter(typeof(UpdateConverter))]
    public abstract class Update
    {
        public int Id { get; set; }
        public string Hash { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// The visible name of the Update for display purpose
        /// </summary>
        public string DisplayName { get; set; }
        /// <summary>
        /// This field contains the Version Name of the Update
        /// </summary>
        public string Version { get; set; }
        public UpdateType Type { get; set; }
        public UpdateSeverity Severity { get; set; }
        public string DownloadUrl { get; set; }
        public string ReleaseNotesUrl { get; set; }
        /// <summary>
        /// Null when the update has no prerequisite.
        /// </summary>
        public PrerequisiteUpdate Prerequisite { get; set; }

        public bool IsUpdateRequired { get; set; }
    }
}
