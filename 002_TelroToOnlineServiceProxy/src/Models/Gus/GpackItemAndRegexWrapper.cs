/*
 * Groups a gpack item with a name regex and a token for a legacy download request.
 */
using TelroTo.OnlineServiceProxy.Models.Online.Products;

namespace TelroTo.OnlineServiceProxy.Models.Gus
{
    public class GpackItemAndRegexWrapper
    {
        public GpackItem GpackItem { get; set; }
        public string GpackNameRegex { get; set; }
        public string Token { get; set; }
    }
}
