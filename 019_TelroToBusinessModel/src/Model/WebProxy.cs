using System;

namespace TelroTo.Business.Model
{
    /// <summary>
    /// Web proxy the update service goes through to reach the internet.
    /// </summary>
    public class WebProxy
    {
        public string Address { get; set; }

        public GusServiceUserCredentials UserCredentials { get; set; }

        /// <summary>
        /// The proxy address as a Uri, or null when it is not an absolute Uri.
        /// </summary>
        public Uri TryGetUri()
        {
            Uri uri;
            return Uri.TryCreate(Address, UriKind.Absolute, out uri) ? uri : null;
        }
    }
}
