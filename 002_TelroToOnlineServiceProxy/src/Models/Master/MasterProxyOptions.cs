/*
 * Master proxy options: the GUS id plus the client certificate presented on calls.
 */
using System.Security.Cryptography.X509Certificates;

namespace TelroTo.OnlineServiceProxy.Models.Master
{
    public class MasterProxyOptions : ProxyOptions
    {
        public string GusId { get; set; }
        public X509Certificate2 ClientCertificate { get; set; }
    }
}
