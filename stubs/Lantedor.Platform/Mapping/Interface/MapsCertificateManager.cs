// Stand-in for the host's Lantedor.Mapping.Interface.MapsCertificateManager; the host is not shipped.
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

namespace Lantedor.Mapping.Interface
{
    /// <summary>
    /// Decides which map server certificates are trusted.
    /// </summary>
    public static class MapsCertificateManager
    {
        /// <summary>
        /// Whether a map server's certificate is trusted. This stand-in has no list of accepted
        /// certificates: only a certificate without policy errors is trusted.
        /// </summary>
        public static bool IsTrusted(X509Certificate certificate, X509Chain chain, SslPolicyErrors policyErrors)
        {
            return policyErrors == SslPolicyErrors.None;
        }
    }
}
