/*
 * Reads single-valued custom headers and the client IP address from Web API requests. Each header
 * helper returns a default (null, or Guid.Empty) when its header is missing or was sent more than
 * once, so callers only get a value when exactly one was supplied. The IP helper reads the OWIN
 * context that Web API stores in the request properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using Microsoft.Owin;

namespace TelroTo.WebApi.Extensions
{
    public static class HttpRequestMessageExtensions
    {
        public static string TryGetRequestId(this HttpRequestMessage request)
        {
            IEnumerable<string> headerValues;
            if (!request.Headers.TryGetValues("X-Request-ID", out headerValues))
                return null;

            const int size = 1;
            // The values are put into an array once, so the header enumeration is not walked twice
            // by Count and SingleOrDefault.
            var values = headerValues as string[] ?? headerValues.ToArray();

            // Example: two X-Request-ID headers give a count of 2, which is above 1, so the result
            // is null; a single header yields its value.
            return values.Count() > size ? null : values.SingleOrDefault();
        }

        public static string TryGetGusId(this HttpRequestMessage request)
        {
            IEnumerable<string> headerValues;
            if (!request.Headers.TryGetValues("GusId", out headerValues))
                return null;

            const int size = 1;
            var values = headerValues as string[] ?? headerValues.ToArray();
            return values.Count() > size ? null : values.SingleOrDefault();
        }

        public static Guid TryGetCallbackId(this HttpRequestMessage request)
        {
            IEnumerable<string> headerValues;
            if (!request.Headers.TryGetValues("CallbackId", out headerValues))
                return Guid.Empty;
            const int size = 1;
            var values = headerValues as string[] ?? headerValues.ToArray();
            // Unlike the string helpers, a single value is passed to Guid.Parse, so a malformed
            // CallbackId raises FormatException instead of returning Guid.Empty.
            return values.Count() <= size ? Guid.Parse(values.SingleOrDefault()) : Guid.Empty;
        }

        public static string TryGetGusVersion(this HttpRequestMessage request)
        {
            IEnumerable<string> headerValues;
            if (!request.Headers.TryGetValues("GusVersion", out headerValues))
                return null;

            const int size = 1;
            var values = headerValues as string[] ?? headerValues.ToArray();
            return values.Count() > size ? null : values.SingleOrDefault();
        }

        public static string TryGetGusTraceRoute(this HttpRequestMessage request)
        {
            IEnumerable<string> headerValues;
            if (!request.Headers.TryGetValues("GUS-Trace-Route", out headerValues))
                return null;

            const int size = 1;
            var values = headerValues as string[] ?? headerValues.ToArray();
            return values.Count() > size ? null : values.SingleOrDefault();
        }

        public static IPAddress GetClientIpAddress(this HttpRequestMessage request)
        {
            // The "MS_OwinContext" property exists only when the API is hosted on OWIN; without it
            // no address can be read.
            if (!request.Properties.ContainsKey("MS_OwinContext"))
            {
                return null;
            }

            var ownerContext = (OwinContext)request.Properties["MS_OwinContext"];

            // IPAddress.Parse sits outside the try, so a missing or unparsable remote address
            // throws to the caller.
            var ipAddress = IPAddress.Parse(ownerContext.Request.RemoteIpAddress);
            try
            {
                return ipAddress.IsIPv4MappedToIPv6 ? ipAddress.MapToIPv4() : ipAddress;
            }
            catch (Exception)
            {
                return ipAddress;
            }
        }
    }
}
