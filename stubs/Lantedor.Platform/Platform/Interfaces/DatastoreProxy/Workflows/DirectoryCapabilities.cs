// Stand-in for the host's Lantedor.Platform.Interfaces.DatastoreProxy.Workflows.DirectoryCapabilities; the host is not shipped.
using System.Security.Cryptography.X509Certificates;

namespace Lantedor.Platform.Interfaces.DatastoreProxy.Workflows
{
    /// <summary>
    /// What a directory tells the client before logon: its endpoint, certificate and sign-in support.
    /// </summary>
    public class DirectoryCapabilities
    {
        public string DirectoryEndpoint { get; set; }

        public DirectoryCertificateInfo DirectoryCertificate { get; set; }

        public bool SupportsImplicitAuthentication { get; set; }

        public DirectoryConnectionStatus Status { get; set; }
    }

    public class DirectoryCertificateInfo
    {
        public X509Certificate2 Certificate { get; set; }
    }
}
