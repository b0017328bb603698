using System.Security.Cryptography.X509Certificates;

namespace TelroTo.Business.Model.ServiceOptions
{
    /// <summary>
    /// Options to reach a slave GUS, with this GUS certificate.
    /// </summary>
    public class SlaveServiceOptions : ServiceOptions
    {
        public X509Certificate2 ClientCertificate { get; set; }
    }
}
