using TelroTo.Business.Model.Items;

namespace TelroTo.Business.Model
{
    /// <summary>
    /// Wrapper object to wrap both a GpackItem and the Regex
    /// </summary>
    public class GpackItemAndRegexWrapper
    {
        /// <summary>
        /// Gpack Item that contains the Id and the Url to request the gpack.
        /// </summary>
        public GpackItem GpackItem { get; set; }

        /// <summary>
        /// Regex for the Gpack
        /// </summary>
        public string GpackNameRegex { get; set; }

        /// <summary>
        /// The security token.
        /// </summary>
        public string Token { get; set; }

        /// <summary>
        /// The token travels with the item, so the peer can authorise the download.
        /// </summary>
        public GpackItemAndRegexWrapper(GpackItem gpackItem, string gpackNameRegex, string token)
        {
            GpackItem = gpackItem;
            GpackNameRegex = gpackNameRegex;
            Token = token;
        }
    }
}
