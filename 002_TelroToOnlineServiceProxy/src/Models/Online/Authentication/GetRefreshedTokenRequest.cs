/*
 * Refresh-token request that always sends the fixed gus-agent client id.
 */
namespace TelroTo.OnlineServiceProxy.Models.Online.Authentication
{
    public class GetRefreshedTokenRequest
    {
        public string RefreshToken { get; set; }
        public string ClientId => "gus-agent";
    }
}
