using TelroTo.Web.Model.Api.DataAnnotations;

namespace TelroTo.Web.Model.Api
{
    /// <summary>
    /// The NotNull attribute rejects null. An empty array passes validation but selects no updates.
    /// </summary>
    public class InstallUpdates
    {
        /// <summary>
        /// The Gpack IDs of the updates to install.
        /// </summary>
        [NotNull]
        public int[] GpackIds { get; set; } = new int[0];

        /// <summary>
        /// True to install the pre-requisites if any.
        /// </summary>
        public bool IncludePrerequisites { get; set; }
    }
}
