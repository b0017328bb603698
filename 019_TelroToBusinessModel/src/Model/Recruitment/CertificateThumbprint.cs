namespace TelroTo.Business.Model.Recruitment
{
    /// <summary>
    /// Thumbprints of a certificate.
    /// </summary>
    public class CertificateThumbprint
    {
        public string SHA1 { get; set; }

        public string SHA256 { get; set; }
    }
}
