using System.Collections.Generic;

namespace TelroTo.Business.Model.Recruitment
{
    /// <summary>
    /// Asks the machines at the given addresses for their certificates.
    /// </summary>
    public class CertificatesRequest
    {
        public IEnumerable<string> Addresses { get; set; }
    }
}
