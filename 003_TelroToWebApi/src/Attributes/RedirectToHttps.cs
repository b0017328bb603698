using System;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http.Filters;
using System.Web.Http.Results;
using TelroTo.Common.Constants;

namespace TelroTo.WebApi.Attributes
{
    /// <summary>
    /// Sends a request made over plain HTTP to the same address over HTTPS, on the HTTPS port
    /// (302). It is an authentication filter, so the redirect comes before any authorization check.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method)]
    public class RedirectToHttps : FilterAttribute, IAuthenticationFilter
    {
        public Task AuthenticateAsync(HttpAuthenticationContext context, CancellationToken cancellationToken)
        {
            var requestUri = context.Request.RequestUri;
            if (!requestUri.Scheme.Equals(Uri.UriSchemeHttps, StringComparison.OrdinalIgnoreCase))
            {
                var httpsUri = new UriBuilder(requestUri) { Scheme = Uri.UriSchemeHttps, Port = GlobalConstants.GetHttpsWebApiPort() }.Uri;
                context.ErrorResult = new RedirectResult(httpsUri, context.Request);
            }

            return Task.FromResult(0);
        }

        public Task ChallengeAsync(HttpAuthenticationChallengeContext context, CancellationToken cancellationToken)
        {
            return Task.FromResult(0);
        }
    }
}
