using System;
using System.Security.Cryptography.X509Certificates;

namespace TelroTo.WebApi.Authentication.ClientCertificate.DefaultClientCertificateValidator
{
    /// <summary>
    /// Accepts a certificate within its validity period. The GUS certificates are self-signed,
    /// so no chain is required: the master compares the certificate with the one pinned at
    /// enrollment.
    /// </summary>
    public class DefaultClientCertificateValidator : IClientCertificateValidator
    {
        public bool Validate(X509Certificate2 certificate)
        {
            var now = DateTime.Now;
            return certificate != null && certificate.NotBefore <= now && now <= certificate.NotAfter;
        }
    }
}
