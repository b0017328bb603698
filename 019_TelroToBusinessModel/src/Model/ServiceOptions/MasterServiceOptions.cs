using System.Security.Cryptography.X509Certificates;

namespace TelroTo.Business.Model.ServiceOptions
{
    /// <summary>
    /// Options to reach the master GUS, with this GUS id and certificate.
    /// </summary>
    public class MasterServiceOptions : ServiceOptions
    {
        public string GusId { get; set; }

        public X509Certificate2 ClientCertificate { get; set; }
    }
}
