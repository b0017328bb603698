using System.Security.Cryptography.X509Certificates;

namespace TelroTo.Core.Models
{
    /// <summary>
    /// A GUS authenticating with its client certificate.
    /// </summary>
    public class ClientCertificateAuthenticationRequest
    {
        public string GusId { get; set; }

        public X509Certificate2 Certificate { get; set; }
    }
}
