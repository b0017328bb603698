using System.Collections.Generic;

namespace TelroTo.Business.Model.Recruitment
{
    /// <summary>
    /// The certificate of the machine at an address, or why it could not be read.
    /// </summary>
    public class CertificateResult
    {
        public string MachineAddress { get; set; }

        public CertificateThumbprint CertificateThumbprint { get; set; }

        public KeyValuePair<CertificateResultErrorTypes, string>? Error { get; set; }
    }
}
