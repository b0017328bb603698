using System.ComponentModel.DataAnnotations;

namespace TelroTo.Web.Model.Web.Initialization
{
    /// <summary>
    /// Master enrollment request, which adds Windows credentials for the configuration tool.
    /// </summary>
    public class InitializeMasterEnrollmentRequest : InitializeEnrollmentRequest
    {
        /// <summary>
        /// The Windows username.
        /// </summary>
        public string ConfigToolUsername { get; set; }

        /// <summary>
        /// The Windows password.
        /// </summary>
        public string ConfigToolUserPassword { get; set; }
    }
}
