namespace TelroTo.Web.Model.Web.Certificates
{
    /// <summary>
    /// Thumbprint of the certificate that the GUS should use.
    /// </summary>
    public class SaveCertificateRequest
    {
        /// <summary>
        /// Thumbprint of the GUS certificate.
        /// </summary>
        public string Thumbprint { get; set; }
    }
}
