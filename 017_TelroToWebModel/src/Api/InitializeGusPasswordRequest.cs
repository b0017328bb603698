using System.ComponentModel.DataAnnotations;

namespace TelroTo.Web.Model.Api
{
    /// <summary>
    /// All three fields are Required, so null values and empty strings are rejected.
    /// </summary>
    public class InitializeGusPasswordRequest
    {
        /// <summary>
        /// The password for the GUS administration account.
        /// </summary>
        [Required]
        public string Password { get; set; }

        /// <summary>
        /// The Windows username which will be used to access the local machine. 
        /// </summary>
        [Required]
        public string WindowsUsername { get; set; }

        /// <summary>
        /// The Windows password which will be used to access the local machine. 
        /// </summary>
        [Required]
        public string WindowsPassword { get; set; }
    }
}
