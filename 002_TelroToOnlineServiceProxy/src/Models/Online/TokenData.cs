/*
 * Token response with underscore names; Expires_In is an integer whose unit isn't stated.
 */
using Newtonsoft.Json;

namespace TelroTo.OnlineServiceProxy.Models.Online
{
    public class TokenData
    {
        public string Access_Token { get; set; }
        public int Expires_In { get; set; }
        public string Token_Type { get; set; }
    }
}
