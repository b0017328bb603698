namespace TelroTo.Business.Model.Certificates
{
    /// <summary>
    /// Sets the certificate of the machine store that the GUS uses.
    /// </summary>
    public class SaveCertificateRequest
    {
        public string Thumbprint { get; set; }
    }
}
