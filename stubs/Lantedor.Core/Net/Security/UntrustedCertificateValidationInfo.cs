// Stand-in for the base library's Lantedor.Net.Security.UntrustedCertificateValidationInfo; the maker's base libraries are not shipped.
using System.Threading;

namespace Lantedor.Net.Security
{
    public class UntrustedCertificateValidationInfo
    {
        /// <summary>
        /// Cancelled when the logon no longer waits for the user's answer.
        /// </summary>
        public CancellationToken ValidationCancellationToken { get; set; }
    }
}
