namespace TelroTo.Web.Model.Api.V2.Slaves.Updates
{
    /// <summary>
    /// Prerequisite identified by its name and hash.
    /// </summary>
    public class PrerequisiteUpdate
    {
        /// <summary>
        /// The hash of the prerequisite update.
        /// </summary>
        public string Hash { get; set; }

        /// <summary>
        /// The name of the prerequisite.
        /// </summary>
        public string Name { get; set; }
    }
}
