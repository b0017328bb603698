namespace TelroTo.Business.Model
{
    /// <summary>
    /// User entered credentials on the UI. Configurations are to be sent to the SDK.
    /// </summary>
    public class SecurityCenterCredentials
    {
        /// <summary>
        /// Indicates whether GUS should update the password
        /// </summary>
        public bool ModifyServerAdminPassword { get; set; }

        /// <summary>
        /// Server admin password
        /// </summary>
        public string ServerAdminPassword { get; set; }
    }
}
