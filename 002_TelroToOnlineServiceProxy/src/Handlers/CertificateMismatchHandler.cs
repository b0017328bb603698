/*
 * Checks every response that passes through this HttpClient handler. A 401 whose JSON body names
 * an ExpectedThumbprintSha256 is turned into a CertificateMismatchException that carries that
 * value. Any other response is passed back unchanged, including a 401 whose body is empty, isn't
 * JSON or lacks the field.
 */
using TelroTo.Common.Exceptions;
using TelroTo.Common.Logging;
using Newtonsoft.Json.Linq;
using System;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace TelroTo.OnlineServiceProxy.Handlers
{
    public class CertificateMismatchHandler : DelegatingHandler
    {
        private readonly ILoggerHelper _logger;

        public CertificateMismatchHandler(ILoggerHelper logger)
        {
            _logger = logger;
        }

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            // The inner handlers send the request first; only the response that comes back is
            // examined.
            var response = await base.SendAsync(request, cancellationToken);

            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                string expectedThumbprintSha256 = null;

                try
                {
                    var responseContent = await response.Content.ReadAsStringAsync();
                    if (string.IsNullOrWhiteSpace(responseContent))
                    {
                        return response;
                    }

                    // The field name is matched ignoring case, so expectedThumbprintSha256 also
                    // counts. A body that isn't a JSON object makes Parse throw, which ends in the
                    // catch below.
                    if (!JObject.Parse(responseContent).TryGetValue("ExpectedThumbprintSha256", StringComparison.InvariantCultureIgnoreCase, out var expectedThumbprintSha256Token))
                    {
                        return response;
                    }

                    expectedThumbprintSha256 = expectedThumbprintSha256Token.Value<string>();
                }
                catch (Exception e)
                {
                    // A parse failure is only logged. The thumbprint stays null, so the check
                    // below returns the original response.
                    _logger.TraceError(e, "An error occured while parsing response content");
                }

                if (string.IsNullOrWhiteSpace(expectedThumbprintSha256))
                {
                    return response;
                }

                // Throwing here takes the place of the response, so the caller gets the exception
                // instead of the 401.
                throw new CertificateMismatchException("Wrong certificate")
                {
                    ExpectedThumbprintSha256 = expectedThumbprintSha256
                };
            }

            return response;
        }
    }
}
