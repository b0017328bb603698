using System.ComponentModel.DataAnnotations;

namespace TelroTo.Web.Model.Api
{
    /// <summary>
    /// SecurityCenterPassword may be an empty string but not null. The other two fields reject both
    /// null and empty values.
    /// </summary>
    public class InitializeMainPasswordRequest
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
        public string SecurityCenterUsername { get; set; }

        /// <summary>
        /// The Windows password which will be used to access the local machine. 
        /// </summary>
        [Required(AllowEmptyStrings = true)]
        public string SecurityCenterPassword { get; set; }
    }
}
