using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace TelroTo.Web.Model.Web.Recruitments
{
    /// <summary>
    /// Request for a Machine certificate information.
    /// </summary>
    public class CertificatesRequest
    {
        /// <summary>
        /// Address of the Machine where the certificate info will be querried. (Hostname, IP, URL, etc...)
        /// </summary>
        [Required]
        public IEnumerable<string> Addresses { get; set; }
    }
}
