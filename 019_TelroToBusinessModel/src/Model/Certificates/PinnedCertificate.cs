using System.Security.Cryptography.X509Certificates;

namespace TelroTo.Business.Model.Certificates
{
    /// <summary>
    /// The certificate the master pinned for a slave.
    /// </summary>
    public class PinnedCertificate
    {
        public X509Certificate2 Certificate { get; set; }

        public string ThumbprintSha256 { get; set; }
    }
}
