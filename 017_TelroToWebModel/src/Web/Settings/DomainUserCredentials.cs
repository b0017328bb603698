namespace TelroTo.Web.Model.Web.Settings
{
    /// <summary>
    /// Windows domain credentials for settings. A separate type with the same name exists in the
    /// Recruitments namespace.
    /// </summary>
    public class DomainUserCredentials
    {
        /// <summary>
        /// The username.
        /// </summary>	
        public string UserName { get; set; }

        /// <summary>
        /// The password.
        /// </summary>
        public string Password { get; set; }
    }
}
