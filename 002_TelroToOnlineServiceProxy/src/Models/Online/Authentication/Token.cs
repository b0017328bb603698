using Newtonsoft.Json;

namespace TelroTo.OnlineServiceProxy.Models.Online.Authentication
{
    /// <summary>
    /// Token pair whose snake_case names match the JSON fields directly.
    /// </summary>
    public class Token
    {
        public string access_token { get; set; }
        public string refresh_token { get; set; }
    }
}
