/*
 * Mirrors an access token response: the token, its expiry value and type.
 */
namespace TelroTo.OnlineServiceProxy.Models
{
    public class TokenData
    {
        public string Access_Token { get; set; }
        public int Expires_In { get; set; }
        public string Token_Type { get; set; }
    }
}
