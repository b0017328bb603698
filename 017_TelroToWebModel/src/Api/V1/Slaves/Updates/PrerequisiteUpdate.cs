namespace TelroTo.Web.Model.Api.V1.Slaves.Updates
{
    /// <summary>
    /// Prerequisite update detail.
    /// </summary>
    public class PrerequisiteUpdate
    {
        #region Properties

        /// <summary>
        /// Hash of the prerequisite
        /// </summary>
        public string? Hash { get; set; }

        /// <summary>
        /// Name of the prerequisite
        /// </summary>
        public string? Name { get; set; }

        #endregion
    }
}
