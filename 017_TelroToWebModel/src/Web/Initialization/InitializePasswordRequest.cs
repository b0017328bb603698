using System.ComponentModel.DataAnnotations;

namespace TelroTo.Web.Model.Web.Initialization
{
    /// <summary>
    /// Base for the password setup requests. It is abstract, so only the derived requests can be
    /// bound.
    /// </summary>
    public abstract class InitializePasswordRequest
    {
        /// <summary>
        /// Password for the administration account. 
        /// </summary>
        public string Password { get; set; }
    }
}
