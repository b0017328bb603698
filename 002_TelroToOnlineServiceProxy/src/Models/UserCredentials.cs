namespace TelroTo.OnlineServiceProxy.Models
{
    public class UserCredentials
    {
        public string Username { get; set; }

        public string Password { get; set; }
    }

    /// <summary>
    /// Same simple name as System.Net.WebProxy, so a file importing both namespaces must qualify
    /// the type name.
    /// </summary>
    public class WebProxy
    {
        /// <summary>
        /// Address of the proxy server, as a string like : "http://127.0.0.1:8080"
        /// </summary>
        public string Address { get; set; }

        /// <summary>
        /// User credentials (username and password) required to connect to web proxy
        /// </summary>
        public UserCredentials UserCredentials { get; set; }
    }

    /// <summary>
    /// LanguageCode defaults to "en" and Headers to an empty dictionary, so neither is null unless
    /// set so; a null Timeout means none was given.
    /// </summary>
    public class ProxyOptions
    {
        /// <summary>
        /// Base address the API service resides at
        /// </summary>
        public System.Uri BaseAddress { get; set; }

        public System.Uri ProxyBaseAddress { get; set; }

        /// <summary>
        /// Text to be used into the "Accept-Language" header.
        /// </summary>
        public string LanguageCode { get; set; } = "en";

        /// <summary>
        /// Headers to be added to the generated <see cref="System.Net.Http.HttpClient"/> as default headers
        /// </summary>
        public System.Collections.Generic.IDictionary<string, string> Headers { get; set; } = new System.Collections.Generic.Dictionary<string, string>();

        /// <summary>
        /// A timespan value representing the timeout on all requests made with the generated client.
        /// </summary>
        public System.TimeSpan? Timeout { get; set; }

        /// <summary>
        /// Web Proxy contains address and user credentials
        /// </summary>
        public WebProxy WebProxy { get; set; }
    }
}
