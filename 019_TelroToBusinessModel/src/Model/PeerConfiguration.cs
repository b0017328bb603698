namespace TelroTo.Business.Model
{
	/// <summary>
	/// Holds the peer as a Uri string.
	/// </summary>
	public class PeerConfiguration
    {
        /// <summary>
        ///     Identifier is the Uri of the computer we want to add/remove to the list of peers.
        /// </summary>
        public string Identifier { get; set; }

        /// <summary>
        ///     Active tells whether the peer is in use.
        /// </summary>
        public bool Active { get; set; }
    }
}
