/*
 * Carries a GpackItem together with a separate name regex and a token string.
 */
namespace TelroTo.Web.Model.Api.V1.Proxy
{
    public class GpackItemAndRegexWrapper
    {
        public GpackItem GpackItem { get; set; }
        public string GpackNameRegex { get; set; }
        public string Token { get; set; }
    }
}
