// Stand-in for Microsoft.AspNet.WebApi.Owin's adapter (not served here): passes each OWIN request through Web
// API's HttpServer, with the request's headers, body, client certificate, locality and principal, the OWIN
// context under "MS_OwinContext", and writes back the answer's status, headers and body.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;
using System.Web.Http.Controllers;
using System.Web.Http.Routing;
using Microsoft.Owin;

namespace System.Web.Http.Owin
{
    internal class WebApiMiddleware : OwinMiddleware
    {
        private readonly HttpConfiguration _configuration;
        private readonly HttpMessageInvoker _invoker;

        public WebApiMiddleware(OwinMiddleware next, HttpConfiguration configuration)
            : base(next)
        {
            _configuration = configuration;
            _invoker = new HttpMessageInvoker(new HttpServer(configuration), true);
        }

        /// <summary>
        /// Unlike the OWIN libraries' adapter, which passes unrouted requests on to the next
        /// middleware, this stub never calls Next and answers every request itself.
        /// </summary>
        public override async Task Invoke(IOwinContext context)
        {
            var owinRequest = context.Request;
            using (var request = new HttpRequestMessage(new HttpMethod(owinRequest.Method), owinRequest.Uri))
            {
                request.Content = new StreamContent(owinRequest.Body ?? new IO.MemoryStream());
                foreach (var header in owinRequest.Headers)
                {
                    if (!request.Headers.TryAddWithoutValidation(header.Key, header.Value))
                    {
                        request.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                    }
                }

                request.Properties["MS_OwinContext"] = context as OwinContext ?? new OwinContext(context.Environment);
                // VirtualPathRoot is fixed at "/" here, where the OWIN libraries derive it from
                // the request's path base.
                request.SetRequestContext(new HttpRequestContext
                {
                    Configuration = _configuration,
                    Principal = owinRequest.User,
                    ClientCertificate = owinRequest.Get<X509Certificate2>(OwinKeys.ClientCertificate),
                    IsLocal = owinRequest.Get<bool>(OwinKeys.IsLocal),
                    VirtualPathRoot = "/",
                    Url = new UrlHelper(request),
                });

                var cancellation = owinRequest.Get<CancellationToken>(OwinKeys.CallCancelled);
                using (var response = await _invoker.SendAsync(request, cancellation).ConfigureAwait(false))
                {
                    await SendAsync(context.Response, response).ConfigureAwait(false);
                }
            }
        }

        private static async Task SendAsync(IOwinResponse owinResponse, HttpResponseMessage response)
        {
            owinResponse.StatusCode = (int)response.StatusCode;
            owinResponse.ReasonPhrase = response.ReasonPhrase;
            IEnumerable<KeyValuePair<string, IEnumerable<string>>> headers = response.Headers;
            if (response.Content != null)
            {
                // Asks the content for its length, so that it is sent as Content-Length when known.
                var length = response.Content.Headers.ContentLength;
                headers = headers.Concat(response.Content.Headers);
            }

            foreach (var header in headers)
            {
                if (!string.Equals(header.Key, "Transfer-Encoding", StringComparison.OrdinalIgnoreCase))
                {
                    owinResponse.Headers[header.Key] = header.Value.ToArray();
                }
            }

            if (response.Content != null)
            {
                await response.Content.CopyToAsync(owinResponse.Body).ConfigureAwait(false);
            }
        }
    }
}
