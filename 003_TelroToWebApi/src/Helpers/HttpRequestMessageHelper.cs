using System;
using System.Net;
using System.Net.Http;
using Microsoft.Owin;

namespace TelroTo.WebApi.Helpers
{
    public static class HttpRequestMessageHelper
    {
        public static IPAddress GetClientIpAddress(this HttpRequestMessage request)
        {
            // Without an OWIN context there is no remote address to read, so callers must handle a
            // null result.
            if (!request.Properties.ContainsKey("MS_OwinContext")) return null;

            var ipAddress = IPAddress.Parse(((OwinContext)request.Properties["MS_OwinContext"]).Request.RemoteIpAddress);
            IPAddress result;
            try
            {
                result = ipAddress.IsIPv4MappedToIPv6 ? ipAddress.MapToIPv4() : ipAddress;
            }
            catch (Exception ex)
            {
                result = ipAddress; // don't bother with logging, because we map whenever possible, maybe the port number is in the string?
            }
            return result;
        }
    }
}
