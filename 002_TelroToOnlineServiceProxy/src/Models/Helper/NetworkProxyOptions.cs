/*
 * Network proxy options that add nothing to the ProxyOptions base.
 */
namespace TelroTo.OnlineServiceProxy.Models.Helper
{
    public class NetworkProxyOptions : ProxyOptions
    {
    }
}
