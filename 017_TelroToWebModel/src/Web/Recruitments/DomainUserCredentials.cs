using System.ComponentModel.DataAnnotations;

namespace TelroTo.Web.Model.Web.Recruitments
{
    /// <summary>
    /// Domain credentials for recruitment. A separate type with the same name exists in the
    /// Settings namespace.
    /// </summary>
    public class DomainUserCredentials
    {
        /// <summary>
        /// Username
        /// </summary>
        public string Username { get; set; }

        /// <summary>
        /// User password.
        /// </summary>
        public string Password { get; set; }
    }
}
