namespace TelroTo.Web.Model.Api
{
    /// <summary>
    /// Option for installing a single update.
    /// </summary>
    public class InstallUpdate
    {
        /// <summary>
        /// True to install the pre-requisites if any.
        /// </summary>
        public bool IncludePrerequisites { get; set; }
    }
}
