namespace TelroTo.Web.Model.Web.Slaves
{
    /// <summary>
    /// Connection session for one GUS, with both the SHA-1 and SHA-256 thumbprints of its
    /// certificate.
    /// </summary>
    public class Session
    {
        /// <summary>
        /// The Gus Id.
        /// </summary>
        public string GusId { get; set; }

        /// <summary>
        /// The certificate thumbprint as SHA-1.
        /// </summary>
        public string CertificateThumbprintSha1 { get; set; }

        /// <summary>
        /// The certificate thumbprint as SHA-2.
        /// </summary>
        public string CertificateThumbprintSha256 { get; set; }

        /// <summary>
        /// The connection status.
        /// </summary>
        public ConnectionStatus ConnectionStatus { get; set; }
    }
}
