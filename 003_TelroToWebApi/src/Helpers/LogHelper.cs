/*
 * Formats request and response lines for the trace log, wrapping the client address in %%
 * delimiters and using Unknown when no address is found.
 */
using TelroTo.WebApi.Extensions;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Net.Http;

namespace TelroTo.WebApi.Helpers
{
    public class LogHelper
    {
        public static string GetRequestLog(HttpRequestMessage request)
        {
            var logRequest = string.Empty;

            var requestIp = request.GetClientIpAddress()?.ToString() ?? "Unknown";

            // For example, a GET from client c for URI u gives [%%c%%] REQUEST: GET u.
            logRequest = $"[%%{requestIp}%%] REQUEST: {request.Method} {request.RequestUri}";
       
            return logRequest;
        }

        public static string GetRequestDetailLog(HttpRequestMessage request)
        {
            var requestId = request.TryGetRequestId() ?? string.Empty;
            var gusId = request.TryGetGusId() ?? string.Empty;
            var gusVersion = request.TryGetGusVersion() ?? string.Empty;

            // Each present value goes on its own line with a leading newline. If all three are
            // empty the result is an empty string, and requestId r1 alone gives a newline followed
            // by RequestId: r1. RequestId is only tested for emptiness, while the other two are
            // also skipped when they are only whitespace.
            var logRequestDetail = (!string.IsNullOrEmpty(requestId) ? Environment.NewLine + $"RequestId: {requestId}" : string.Empty); 
            logRequestDetail += (!string.IsNullOrWhiteSpace(gusId) ? Environment.NewLine + $"GusId: {gusId}" : string.Empty);
            logRequestDetail += (!string.IsNullOrWhiteSpace(gusVersion) ? Environment.NewLine + $"GusVersion: {gusVersion}" : string.Empty);

            return logRequestDetail;
        }

        public static string GetResponseLog(HttpResponseMessage response)
        {
            var requestIp = response.RequestMessage.GetClientIpAddress()?.ToString() ?? "Unknown";
            var responseContent = response?.StatusCode;

            return $"[%%{requestIp}%%] RESPONSE: {responseContent}";
        }
    }
}
