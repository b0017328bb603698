/*
 * Validate has the RemoteCertificateValidationCallback signature, so it can be passed as that
 * delegate; returning true accepts the certificate.
 */
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

namespace TelroTo.OnlineServiceProxy.Security
{
    public interface ICertificateValidator
    {
        bool Validate(
            object sender,
            X509Certificate certificate,
            X509Chain chain,
            SslPolicyErrors sslPolicyErrors);
    }
}
