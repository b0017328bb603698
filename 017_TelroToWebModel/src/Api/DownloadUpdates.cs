using TelroTo.Web.Model.Api.DataAnnotations;
using System.ComponentModel.DataAnnotations;

namespace TelroTo.Web.Model.Api
{
    /// <summary>
    /// The NotNull attribute rejects null. An empty array passes validation but selects no updates.
    /// </summary>
    public class DownloadUpdates
    {
        /// <summary>
        /// The Gpack IDs of the updates to download.
        /// </summary>
        [NotNull]
        public int[] GpackIds { get; set; } = new int[0];

        /// <summary>
        /// True to download the pre-requisites.
        /// </summary>
        public bool IncludePrerequisites { get; set; }
    }
}
