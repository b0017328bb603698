namespace TelroTo.Web.Model.Api.V2.SecurityCenter.Installer
{
    /// <summary>
    /// Common arguments used across all product of SecurityCenter
    /// </summary>
    public class ScInstallationArguments
    {
        #region Properties

        /// <summary>
        /// Defines whether a password is required
        /// </summary>
        public bool IsPasswordSet { get; set; }

        /// <summary>
        /// Password
        /// </summary>
        public string? Password { get; set; }

        /// <summary>
        /// Error code if any
        /// </summary>
        public InstallationErrorCode InstallationError { get; set; }

        /// <summary>
        /// When Installing the Directory
        /// - A value of 0 indicates no policy
        /// - A value of 30 indicates default
        /// </summary>
        public int? CollectionPolicy { get; set; }

        #region SecurityCenter Security Installer

        /// <summary>
        /// Check for update value.
        /// Specifies whether Security Center will automatically check for updates on Lantedor Portal.
        /// </summary>
        public bool? CheckForUpdates { get; set; }

        /// <summary>
        /// Specifies whether Security Center will be ready for Lantedor Unified Service during installation.
        /// </summary>
        public bool? IsScGusIntegrationEnabled { get; set; }

        #endregion

        #endregion
    }
}
