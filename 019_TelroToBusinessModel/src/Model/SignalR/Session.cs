using System.Security.Cryptography.X509Certificates;

namespace TelroTo.Business.Model.SignalR
{
    /// <summary>
    /// SignalR connection of a slave to the master.
    /// </summary>
    public class Session
    {
        public string GusId { get; set; }

        public string ConnectionId { get; set; }

        public X509Certificate2 ClientCertificate { get; set; }

        public bool IsAuthenticated { get; set; }

        public ConnectionStatus ConnectionStatus { get; set; }
    }
}
