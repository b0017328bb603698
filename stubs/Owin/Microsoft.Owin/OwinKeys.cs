// Stand-in for the OWIN environment key names (the OWIN libraries are not served here).
namespace Microsoft.Owin
{
    internal static class OwinKeys
    {
        public const string RequestMethod = "owin.RequestMethod";
        public const string RequestScheme = "owin.RequestScheme";
        public const string RequestPathBase = "owin.RequestPathBase";
        public const string RequestPath = "owin.RequestPath";
        public const string RequestQueryString = "owin.RequestQueryString";
        public const string RequestHeaders = "owin.RequestHeaders";
        public const string RequestBody = "owin.RequestBody";
        public const string ResponseStatusCode = "owin.ResponseStatusCode";
        public const string ResponseReasonPhrase = "owin.ResponseReasonPhrase";
        public const string ResponseHeaders = "owin.ResponseHeaders";
        public const string ResponseBody = "owin.ResponseBody";
        public const string CallCancelled = "owin.CallCancelled";
        public const string User = "server.User";
        public const string IsLocal = "server.IsLocal";
        public const string RemoteIpAddress = "server.RemoteIpAddress";
        public const string ClientCertificate = "ssl.ClientCertificate";
    }
}
