/*
 * Adds a new GUID to each outgoing request in an X-Request-ID header, then hands the request to
 * the inner handlers.
 */
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace TelroTo.OnlineServiceProxy.Handlers
{
    public class RequestHandler : DelegatingHandler
    {
        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            // A fresh value is generated on every call, so a retried request gets a different id.
            request.Headers.Add("X-Request-ID", Guid.NewGuid().ToString());
            return base.SendAsync(request, cancellationToken);
        }
    }
}
