using System.ComponentModel.DataAnnotations;

namespace TelroTo.Web.Model.Web.Settings
{
    /// <summary>
    /// Validation rejects a request whose CurrentPassword is null.
    /// </summary>
    public class PasswordValidate
    {
        /// <summary>
        /// Current password to verify
        /// </summary>
        [Required]
        public string CurrentPassword { get; set; }
    }
}
