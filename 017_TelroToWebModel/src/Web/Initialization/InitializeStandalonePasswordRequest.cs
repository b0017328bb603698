using System.ComponentModel.DataAnnotations;

namespace TelroTo.Web.Model.Web.Initialization
{
    /// <summary>
    /// Standalone password setup request, which adds the Windows account used for downloading.
    /// </summary>
    public class InitializeStandalonePasswordRequest : InitializePasswordRequest
    {
        /// <summary>
        /// The Windows user name used for downloading.
        /// </summary>
        public string DomainUsername { get; set; }

        /// <summary>
        /// The Windows user password used for downloading.
        /// </summary>
        public string DomainUserPassword { get; set; }
    }
}
