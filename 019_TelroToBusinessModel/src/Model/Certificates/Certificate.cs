namespace TelroTo.Business.Model.Certificates
{
    /// <summary>
    /// A certificate of the machine store that can serve as the GUS certificate.
    /// </summary>
    public class Certificate
    {
        public string Name { get; set; }

        public string Thumbprint { get; set; }
    }
}
