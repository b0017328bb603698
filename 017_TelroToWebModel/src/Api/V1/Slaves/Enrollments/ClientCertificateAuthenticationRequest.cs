/*
 * Pairs a GusId with the X.509 client certificate presented for authentication.
 */
using System.Security.Cryptography.X509Certificates;

namespace TelroTo.Web.Model.Api.V1.Slaves.Enrollments
{
    public class ClientCertificateAuthenticationRequest
    {
        public string GusId { get; set; }
        public X509Certificate2 Certificate { get; set; }
    }
}
