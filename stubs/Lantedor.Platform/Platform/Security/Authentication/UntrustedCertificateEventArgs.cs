// Stand-in for the host's Lantedor.Platform.Security.Authentication.UntrustedCertificateEventArgs; the host is not shipped.
namespace Lantedor.Platform.Security.Authentication
{
    public class UntrustedCertificateEventArgs
    {
        public string Url { get; set; }
    }
}
