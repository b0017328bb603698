/*
 * Wire model for one proxy address, listed in MasterConfiguration.Proxies.
 */
namespace TelroTo.Business.SignalRProxy.Models
{
    public class Proxy
    {
        public string Address { get; set; }
    }
}
