/*
 * Gates every request before it reaches a controller. It asks PeerAccessMiddleware whether the
 * path may be served, given whether the caller is local and whether the proxy limits access to the
 * local machine.
 */
namespace TelroTo.WebApi.Handlers
{
    using System.Net;
    using System.Net.Http;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Web.Http;

    using TelroTo.Web.Proxy;
    using IWebProxy = TelroTo.Web.Proxy.IWebProxy;
    using TelroTo.WebApi.Middleware;

    public class AuthorizationHandler : DelegatingHandler
    {
        private readonly IWebProxy m_webProxy;

        public AuthorizationHandler(IWebProxy webProxy)
        {
            m_webProxy = webProxy;
        }

        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            // AbsolutePath leaves out the query string, so only the path takes part in the
            // decision.
            var requestedResource = request.RequestUri.AbsolutePath;

            if (PeerAccessMiddleware.IsAccessAllowed(request.IsLocal(), m_webProxy.IsLocalMachineOnly(), requestedResource))
            {
                return base.SendAsync(request, cancellationToken);
            }
            
            // A refused request ends here with 403 Forbidden and a resource message, and the inner
            // handlers and controller never run.
            throw new HttpResponseException(new HttpResponseMessage(HttpStatusCode.Forbidden)
            {
                Content = new StringContent(Common.Resources.CommonResources.ForbiddenTargetNotAvailableToOtherPeers)
            });
        }
    }
}
