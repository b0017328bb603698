/*
 * Gates each request passing through this Web API pipeline on where it came from. The request's
 * local flag, the proxy's local-machine-only setting and the request path are handed to
 * PeerAccessMiddleware.IsAccessAllowed. A refused request never reaches the inner handlers and
 * ends as a 403 carrying a resource message.
 */
using TelroTo.Common.Extensions;
using TelroTo.Common.Resources;
using TelroTo.Web.Proxy;
using TelroTo.WebApi.Authentication;
using TelroTo.WebApi.Middleware;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;

namespace TelroTo.WebApi.Handlers
{
    public class LocalMachineHandler : DelegatingHandler
    {
        private readonly TelroTo.Web.Proxy.IWebProxy _webProxy;

        public LocalMachineHandler(TelroTo.Web.Proxy.IWebProxy webProxy)
        {
            _webProxy = webProxy;
        }

        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            // AbsolutePath holds the path only, without host or query string, so the access check
            // sees /api/x for /api/x?y=1.
            var relativePath = request.RequestUri.AbsolutePath;
            var isAccessAllowed = PeerAccessMiddleware.IsAccessAllowed(request.IsLocal(), _webProxy.IsLocalMachineOnly(), relativePath);

            if (isAccessAllowed)
            {
                return base.SendAsync(request, cancellationToken);
            }

            var responseMessage = new HttpResponseMessage(HttpStatusCode.Forbidden) { Content = new StringContent(CommonResources.STE_FORBIDDEN_TARGET_NOT_AVAILABLE_TO_OTHER_PEERS) };
            throw new HttpResponseException(responseMessage);
        }
    }
}
