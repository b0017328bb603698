/*
 * Slave proxy options that add the client certificate presented on calls.
 */
using System.Security.Cryptography.X509Certificates;

namespace TelroTo.OnlineServiceProxy.Models.Slave.Recruitment
{
    public class SlaveProxyOptions : ProxyOptions
    {
        public X509Certificate2 ClientCertificate { get; set; }
    }
}
