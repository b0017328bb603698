using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace TelroTo.Common.Helpers
{
    /// <summary>
    /// The certificate of this update service's HTTPS port, kept in the machine's personal (My)
    /// store.
    /// </summary>
    public static class GusCertificateHelper
    {
        private const int ValidityYears = 10;

        /// <summary>
        /// The certificate of that thumbprint in the store, or null when it is missing or the store
        /// cannot be read.
        /// </summary>
        public static X509Certificate2 TryGetGusCertificate(string thumbprint)
        {
            try
            {
                using (var store = new X509Store(StoreName.My, StoreLocation.LocalMachine))
                {
                    store.Open(OpenFlags.ReadOnly);
                    var found = store.Certificates.Find(X509FindType.FindByThumbprint, thumbprint, false);
                    return found.Count > 0 ? found[0] : null;
                }
            }
            catch (CryptographicException)
            {
                return null;
            }
        }

        /// <summary>
        /// A new self-signed server certificate for this machine's name, with its private key; null
        /// when it cannot be made. Mono 6.8 has no <see cref="CertificateRequest"/>: there it is made
        /// with Mono's own certificate builder.
        /// </summary>
        /// <param name="saveToStore">True to add it to the store, where the HTTPS binding finds it.</param>
        public static X509Certificate2 GenerateGusCertificate(bool saveToStore)
        {
            try
            {
                return CreateSelfSignedCertificate(saveToStore);
            }
            catch (TypeLoadException)
            {
                return CreateSelfSignedCertificateOnMono(saveToStore);
            }
        }

        /// <summary>
        /// The same certificate made with Mono.Security. Mono keeps the private key of a store
        /// certificate only when the store imports it with the key, hence Mono's own store here.
        /// </summary>
        private static X509Certificate2 CreateSelfSignedCertificateOnMono(bool saveToStore)
        {
            try
            {
                var key = new RSACryptoServiceProvider(2048);
                var builder = new Mono.Security.X509.X509CertificateBuilder(3)
                {
                    SerialNumber = Guid.NewGuid().ToByteArray(),
                    IssuerName = $"CN={Environment.MachineName}",
                    SubjectName = $"CN={Environment.MachineName}",
                    NotBefore = DateTime.UtcNow.AddDays(-1),
                    NotAfter = DateTime.UtcNow.AddYears(ValidityYears),
                    SubjectPublicKey = key,
                    Hash = "SHA256"
                };
                var generated = new Mono.Security.X509.X509Certificate(builder.Sign(key)) { RSA = key };
                if (saveToStore)
                {
                    Mono.Security.X509.X509StoreManager.LocalMachine.Personal.Import(generated);
                    return TryGetGusCertificate(new X509Certificate2(generated.RawData).Thumbprint);
                }

                return new X509Certificate2(generated.RawData) { PrivateKey = key };
            }
            catch (Exception exception) when (exception is CryptographicException || exception is UnauthorizedAccessException || exception is System.IO.IOException)
            {
                return null;
            }
        }

        private static X509Certificate2 CreateSelfSignedCertificate(bool saveToStore)
        {
            try
            {
                using (var key = RSA.Create(2048))
                {
                    var request = new CertificateRequest($"CN={Environment.MachineName}", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
                    request.CertificateExtensions.Add(new X509KeyUsageExtension(X509KeyUsageFlags.DigitalSignature | X509KeyUsageFlags.KeyEncipherment, false));
                    request.CertificateExtensions.Add(new X509EnhancedKeyUsageExtension(new OidCollection { new Oid("1.3.6.1.5.5.7.3.1") }, false));
                    var subjectAlternativeNames = new SubjectAlternativeNameBuilder();
                    subjectAlternativeNames.AddDnsName(Environment.MachineName);
                    request.CertificateExtensions.Add(subjectAlternativeNames.Build());

                    var now = DateTimeOffset.UtcNow;
                    using (var generated = request.CreateSelfSigned(now.AddDays(-1), now.AddYears(ValidityYears)))
                    {
                        // Exported and loaded again so the private key is kept with the certificate.
                        var certificate = new X509Certificate2(generated.Export(X509ContentType.Pfx), (string)null,
                            X509KeyStorageFlags.MachineKeySet | X509KeyStorageFlags.PersistKeySet | X509KeyStorageFlags.Exportable);
                        if (saveToStore)
                        {
                            using (var store = new X509Store(StoreName.My, StoreLocation.LocalMachine))
                            {
                                store.Open(OpenFlags.ReadWrite);
                                store.Add(certificate);
                            }
                        }

                        return certificate;
                    }
                }
            }
            catch (Exception exception) when (exception is CryptographicException || exception is PlatformNotSupportedException || exception is UnauthorizedAccessException)
            {
                return null;
            }
        }
    }
}
