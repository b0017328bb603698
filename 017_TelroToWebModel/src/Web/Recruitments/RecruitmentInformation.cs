using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace TelroTo.Web.Model.Web.Recruitments
{
    /// <summary>
    /// Information necessary for the recruiting of a machine.
    /// </summary>
    public class RecruitmentInformation
    {

        /// <summary>
        /// AD user for the remote machine access
        /// </summary>
        [Required]
        public DomainUserCredentials DomainUserCredentials { get; set; }
        /// <summary>
        /// Main GUS IP or URL.
        /// </summary>
        [Required(AllowEmptyStrings = false)]
        public string MainGusAddress { get; set; }
        /// <summary>
        /// List of hostnames or IP addresses.
        /// </summary>
        [Required]
        public IEnumerable<string> MachineAddresses { get; set; }
    }
}
