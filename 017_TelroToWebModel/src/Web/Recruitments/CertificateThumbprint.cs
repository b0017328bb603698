namespace TelroTo.Web.Model.Web.Recruitments
{
    /// <summary>
    /// Thumbprint information about a Certificate.
    /// </summary>
    public class CertificateThumbprint
    {
        /// <summary>
        /// Thumbprint with SHA-1 algorithm.
        /// </summary>
        public string SHA1 { get; set; }

        /// <summary>
        /// Thumbprint with SHA-2 algorithm.
        /// </summary>
        public string SHA256 { get; set; }
    }
}
