using TelroTo.WebApi.Authentication.ClientCertificate.DefaultClientCertificateValidator;

namespace TelroTo.WebApi.Authentication.ClientCertificate
{
    /// <summary>
    /// Where the client certificate authentication applies, and how a certificate is checked
    /// before its GUS is asked to authenticate.
    /// </summary>
    public class ClientCertificateAuthenticationOptions
    {
        /// <summary>
        /// Patterns (regular expressions, ignoring case) of the request paths whose client
        /// certificate is authenticated.
        /// </summary>
        public string[] Paths { get; set; } = new string[0];

        public string AuthenticationType { get; set; } = "ClientCertificate";

        public IClientCertificateValidator Validator { get; set; } = new DefaultClientCertificateValidator.DefaultClientCertificateValidator();
    }
}
