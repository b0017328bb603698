using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

using TelroTo.Common.Logging;

namespace TelroTo.Common.Helpers
{
    /// <summary>
    /// Server certificate check of the outgoing HTTPS connections: only a certificate that passed
    /// the standard validation is accepted, and a refusal is logged.
    /// </summary>
    public class CertificateValidator
    {
        private readonly ILoggerHelper _logger;

        public CertificateValidator(ILogHelperFactory logHelperFactory)
        {
            _logger = logHelperFactory.CreateLoggerHelper(nameof(CertificateValidator));
        }

        /// <summary>
        /// Fits the certificate validation callbacks of the HTTP handlers.
        /// </summary>
        public bool ValidateCertificateHandler(object sender, X509Certificate certificate, SslPolicyErrors errors)
        {
            if (errors == SslPolicyErrors.None)
            {
                return true;
            }

            _logger.TraceWarning($"Server certificate refused: %%{certificate?.Subject}%% ({errors})");
            return false;
        }
    }
}
