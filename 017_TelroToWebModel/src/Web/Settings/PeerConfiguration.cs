/*
 * Peer entry whose identifier is stored upper-cased.
 */
namespace TelroTo.Web.Model.Web.Settings
{
    public class PeerConfiguration
    {
        private string _identifier;

        /// <summary>
        /// The identifier.
        /// </summary>
        public string Identifier
        {
            get => _identifier;
            // Null becomes empty, and "abc-1" is stored as "ABC-1" using current-culture casing.
            set => _identifier = value?.ToUpper() ?? string.Empty;
        }
    }
}
