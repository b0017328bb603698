namespace TelroTo.Web.Model.Web.Settings
{
    /// <summary>
    /// An address entry. When IsReadOnly is true, the user may not edit it.
    /// </summary>
    public class ServerAddress
    {
        /// <summary>
        /// The server address.
        /// </summary>
        public string Address { get; set; }

        /// <summary>
        /// True if the address is read only (can't be modified by user).
        /// </summary>
        public bool IsReadOnly { get; set; }
    }
}
