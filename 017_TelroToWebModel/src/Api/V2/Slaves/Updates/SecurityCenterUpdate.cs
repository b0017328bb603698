using TelroTo.Web.Model.Api.V2.Slaves.Updates.Attributes;

namespace TelroTo.Web.Model.Api.V2.Slaves.Updates
{
    /// <summary>
    /// Update object representing a Security Center SR or CU update installer.
    /// </summary>
    [UpdateType(Types = new UpdateType[] {UpdateType.SecurityCenterSr, UpdateType.SecurityCenterCu})]
    public class SecurityCenterUpdate : LantedorUpdate
    {
        /// <summary>
        /// The type of installer, can either be iSBasic, iSSuite, iSPatch or iSInstallScript
        /// </summary>
        public InstallerType InstallerType { get; set; }
    }

    /// <summary>
    /// Type of Security Center Update installer
    /// </summary>
    public enum InstallerType
    {
        /// <summary>
        /// iSBasic
        /// </summary>
        ISBasic,
        /// <summary>
        /// iSSuite
        /// </summary>
        ISSuite,
        /// <summary>
        /// iSPatch
        /// </summary>
        ISPatch,
        /// <summary>
        /// iSInstallScript
        /// </summary>
        ISInstallScript
    } 
}
