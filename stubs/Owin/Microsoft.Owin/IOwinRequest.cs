// Stand-in for Microsoft.Owin.IOwinRequest and OwinRequest (the OWIN libraries are not served here): the
// request side of the OWIN environment.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Claims;
using System.Security.Principal;

namespace Microsoft.Owin
{
    public interface IOwinRequest
    {
        IDictionary<string, object> Environment { get; }

        string Method { get; }

        string Scheme { get; }

        bool IsSecure { get; }

        HostString Host { get; }

        PathString PathBase { get; }

        PathString Path { get; }

        string QueryString { get; }

        Uri Uri { get; }

        IDictionary<string, string[]> Headers { get; }

        Stream Body { get; }

        string RemoteIpAddress { get; }

        IPrincipal User { get; set; }

        T Get<T>(string key);
    }

    public class OwinRequest : IOwinRequest
    {
        public OwinRequest(IDictionary<string, object> environment)
        {
            Environment = environment;
        }

        public IDictionary<string, object> Environment { get; }

        public string Method => Get<string>(OwinKeys.RequestMethod);

        public string Scheme => Get<string>(OwinKeys.RequestScheme);

        public bool IsSecure => string.Equals(Scheme, Uri.UriSchemeHttps, StringComparison.OrdinalIgnoreCase);

        public HostString Host => new HostString(GetHeader("Host"));

        public PathString PathBase => new PathString(Get<string>(OwinKeys.RequestPathBase) ?? string.Empty);

        public PathString Path => new PathString(Get<string>(OwinKeys.RequestPath) ?? string.Empty);

        public string QueryString => Get<string>(OwinKeys.RequestQueryString) ?? string.Empty;

        public Uri Uri => new Uri(Scheme + "://" + Host.Value + PathBase.Value + Path.Value + (QueryString.Length > 0 ? "?" + QueryString : string.Empty));

        public IDictionary<string, string[]> Headers => Get<IDictionary<string, string[]>>(OwinKeys.RequestHeaders);

        public Stream Body => Get<Stream>(OwinKeys.RequestBody);

        public string RemoteIpAddress => Get<string>(OwinKeys.RemoteIpAddress);

        public IPrincipal User
        {
            get { return Get<IPrincipal>(OwinKeys.User); }
            set { Set(OwinKeys.User, value); }
        }

        public T Get<T>(string key)
        {
            object value;
            return Environment.TryGetValue(key, out value) && value is T ? (T)value : default(T);
        }

        private void Set<T>(string key, T value)
        {
            Environment[key] = value;
        }

        internal string GetHeader(string name)
        {
            string[] values;
            return Headers != null && Headers.TryGetValue(name, out values) ? values.FirstOrDefault() : null;
        }
    }
}
