/*
 * OWIN middleware that decides for each request whether the pipeline continues. It reads the local
 * flag and request path from the environment, asks the proxy whether only the local machine may
 * connect, then either sets 200 and calls the next component, or sets 404 and ends the request
 * there.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Owin;
using TelroTo.Web.Proxy;

namespace TelroTo.WebApi.Middleware
{
    public class PeerAccessMiddleware
    {
        private readonly Func<IDictionary<string, Object>, Task> _next;
        private readonly IWebProxy _webProxy;

        public PeerAccessMiddleware(Func<IDictionary<string, Object>, Task> next, IWebProxy webProxy)
        {
            _next = next;
            _webProxy = webProxy;
        }
          
        public async Task Invoke(IDictionary<string, Object> environment)
        {
            var context = new OwinContext(environment);
            var isLocal = Convert.ToBoolean(environment["server.IsLocal"]);

            var requestPath = environment["owin.RequestPath"] != null ? environment["owin.RequestPath"].ToString() : string.Empty;
            var responseCode = IsAccessAllowed(isLocal, _webProxy.IsLocalMachineOnly(), requestPath) ? 200 : 404;

            context.Response.StatusCode = responseCode; //Important      
            // On 404 the next component is never invoked, so the status set above is the response.
            if (responseCode == 200)
            {
                await _next.Invoke(environment);
            }
        }

        private static bool IsRequestInWhiteList(string request)
        {
            request = request.ToUpperInvariant();
            // Case-insensitive substring test, so "/api" or "/signalr" anywhere in the path
            // passes.
            return request.Contains("/API") || request.Contains("/SIGNALR");
        }

        internal static bool IsAccessAllowed(bool isLocal, bool isLocalMachineOnly, string requestPath)
        {
            //empty request path should be ok
            //general rule: for empty requests, continue, for api method OR signalr, check which machine, else, stop.
            if (string.IsNullOrEmpty(requestPath))
            {
                return true;
            }
            //api or signalr request check the white list
            bool isRequestInWhiteList = true;
            // Example: a remote request (isLocal false) in local-only mode to "/content/app.js" is
            // not whitelisted and returns false, giving 404; "/api/users" returns true.
            if (isLocalMachineOnly && !isLocal)
            {
                isRequestInWhiteList = PeerAccessMiddleware.IsRequestInWhiteList(requestPath);
            }
            //local request => is allowed
            return isLocal || !isLocalMachineOnly || isRequestInWhiteList;
        }
    }
}
