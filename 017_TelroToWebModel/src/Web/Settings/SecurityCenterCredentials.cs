namespace TelroTo.Web.Model.Web.Settings
{
    /// <summary>
    /// When ModifyServerAdminPassword is false, ServerAdminPassword is ignored.
    /// </summary>
    public class SecurityCenterCredentials
    {
        /// <summary>
        /// True if the Security Center administrator password should be changed, else False.
        /// </summary>
        /// <remarks>If set to false the next field is ignored.</remarks>
        public bool ModifyServerAdminPassword { get; set; }

        /// <summary>
        /// The Security Center Administrator password.
        /// </summary>
        public string ServerAdminPassword { get; set; }
    }
}
