namespace TelroTo.Web.Model.Web.Settings
{
    /// <summary>
    /// Proxy change request. When Modify is false, Address and UserCredentialsChange are ignored.
    /// </summary>
    public class WebProxyChange
    {
        /// <summary>
        /// True if the proxy settings are to be changed, else False.
        /// </summary>
        /// <remarks>If set to false, the next fiels are ignored.</remarks>
        public bool Modify { get; set; }

        /// <summary>
        /// The proxy server address.
        /// </summary>
        public string Address { get; set; }

        /// <summary>
        /// The information related to the proxy user credential change.
        /// </summary>
        public GusServiceUserChange UserCredentialsChange { get; set; }
    }
}
