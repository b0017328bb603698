// Stand-in for the base library's Lantedor.Net.Http.SslHelper; the maker's base libraries are not shipped.
// It binds a certificate to an HTTPS port the way Mono's HttpListener takes one: the certificate and its private
// key as {port}.cer and {port}.pvk in the .mono/httplistener folder of the user's application data, read when
// a listener on that port starts.
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace Lantedor.Net.Http
{
    public static class SslHelper
    {
        private const uint PvkMagic = 0xB0B5F11E;
        private const uint KeyExchange = 1;

        /// <summary>
        /// Binds the certificate of <paramref name="storeName"/> (local machine or current user) whose SHA-1 hash is
        /// <paramref name="certificateHash"/> to <paramref name="port"/>. The listener takes one certificate per port,
        /// whatever <paramref name="ipAddress"/>. Throws when the certificate or its private key is not found.
        /// </summary>
        public static void BindCertificate(string ipAddress, int port, byte[] certificateHash, StoreName storeName)
        {
            // As the system's binding does, a certificate missing, or without a private key the service can use, is a Win32 error
            // (1312, no such logon session).
            var certificate = FindCertificate(certificateHash, storeName)
                ?? throw new Win32Exception(1312, $"No certificate with the hash {BitConverter.ToString(certificateHash)} and its private key in the {storeName} store.");
            var rsa = certificate.GetRSAPrivateKey() ?? throw new CryptographicException("The certificate has no RSA private key.");

            var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), ".mono", "httplistener");
            Directory.CreateDirectory(folder);
            File.WriteAllBytes(Path.Combine(folder, port + ".cer"), certificate.Export(X509ContentType.Cert));
            File.WriteAllBytes(Path.Combine(folder, port + ".pvk"), ToPvk(rsa));
        }

        private static X509Certificate2 FindCertificate(byte[] certificateHash, StoreName storeName)
        {
            foreach (var location in new[] { StoreLocation.LocalMachine, StoreLocation.CurrentUser })
            {
                using (var store = new X509Store(storeName, location))
                {
                    store.Open(OpenFlags.ReadOnly);
                    var certificate = store.Certificates.Cast<X509Certificate2>().FirstOrDefault(c => c.GetCertHash().SequenceEqual(certificateHash) && c.HasPrivateKey);
                    if (certificate != null)
                    {
                        return certificate;
                    }
                }
            }

            return null;
        }

        /// <summary>The private key in the PVK file format: its header, then the key as a private key blob.</summary>
        private static byte[] ToPvk(RSA rsa)
        {
            byte[] blob;
            using (var csp = new RSACryptoServiceProvider())
            {
                csp.ImportParameters(rsa.ExportParameters(true));
                blob = csp.ExportCspBlob(true);
            }

            using (var memory = new MemoryStream())
            using (var writer = new BinaryWriter(memory))
            {
                writer.Write(PvkMagic);
                writer.Write(0u);
                writer.Write(KeyExchange);
                writer.Write(0u);
                writer.Write(0u);
                writer.Write((uint)blob.Length);
                writer.Write(blob);
                writer.Flush();
                return memory.ToArray();
            }
        }
    }
}
