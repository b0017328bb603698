using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace TelroTo.Common.Extensions
{
    public static class CertificateExtensions
    {
        /// <summary>
        /// SHA-256 hash of the certificate, as upper-case hex like <see cref="X509Certificate2.Thumbprint"/>.
        /// </summary>
        public static string GetCertificateThumbprintSha256(this X509Certificate2 certificate)
        {
            using (var sha256 = SHA256.Create())
            {
                return ToHex(sha256.ComputeHash(certificate.RawData));
            }
        }

        /// <summary>
        /// SHA-1 hash of the certificate, as upper-case hex (the usual thumbprint).
        /// </summary>
        public static string GetCertificateThumbprintSha1(this X509Certificate2 certificate)
        {
            using (var sha1 = SHA1.Create())
            {
                return ToHex(sha1.ComputeHash(certificate.RawData));
            }
        }

        private static string ToHex(byte[] hash)
        {
            return BitConverter.ToString(hash).Replace("-", string.Empty);
        }
    }
}
