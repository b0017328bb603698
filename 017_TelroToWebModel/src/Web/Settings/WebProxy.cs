namespace TelroTo.Web.Model.Web.Settings
{
    /// <summary>
    /// Proxy address with optional credentials.
    /// </summary>
    public class WebProxy
    {
        /// <summary>
        /// The proxy server address.
        /// </summary>
        public string Address { get; set; }

        /// <summary>
        /// The proxy server user credentials.
        /// </summary>
        public Credentials UserCredentials { get; set; }
    }
}
