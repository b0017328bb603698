using System.Collections.Generic;

namespace TelroTo.Web.Model.Web.Recruitments
{
    /// <summary>
    /// Certificate lookup result for one address. Error is null on success, and otherwise it pairs
    /// an error type with a message.
    /// </summary>
    public class CertificatesResult
    {
        /// <summary>
        /// Machine address.
        /// </summary>
        public string MachineAddress { get; set; }

        /// <summary>
        /// Certificate's thumprint.
        /// </summary>
        public CertificateThumbprint CertificateThumbprint { get; set; }

        /// <summary>
        /// Error that occured while querying the certificate.
        /// </summary>
        public KeyValuePair<CertificateResultErrorTypes, string>? Error { get; set; }
    }
}
