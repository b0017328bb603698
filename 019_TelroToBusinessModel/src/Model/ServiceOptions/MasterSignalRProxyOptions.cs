using System.Security.Cryptography.X509Certificates;

namespace TelroTo.Business.Model.ServiceOptions
{
    /// <summary>
    /// Address of the master GUS, with this GUS id and certificate, for the SignalR connection.
    /// </summary>
    public class MasterSignalRProxyOptions
    {
        public string MasterAddress { get; set; }

        public string GusId { get; set; }

        public X509Certificate2 ClientCertificate { get; set; }
    }
}
