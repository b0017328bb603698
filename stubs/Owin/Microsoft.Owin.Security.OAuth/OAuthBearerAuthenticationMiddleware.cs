// Stand-in for the OWIN libraries' bearer authentication middleware (not served here): a request carrying
// "Authorization: Bearer {token}" with a token this process issued, not yet expired, runs as the token's
// identity; any other request goes on unchanged.
using System;
using System.Linq;
using System.Security.Claims;
using System.Threading.Tasks;

namespace Microsoft.Owin.Security.OAuth
{
    internal class OAuthBearerAuthenticationMiddleware : OwinMiddleware
    {
        public OAuthBearerAuthenticationMiddleware(OwinMiddleware next, OAuthBearerAuthenticationOptions options)
            : base(next)
        {
        }

        public override Task Invoke(IOwinContext context)
        {
            string[] values;
            var authorization = context.Request.Headers.TryGetValue("Authorization", out values) ? values.FirstOrDefault() : null;
            if (authorization != null && authorization.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase))
            {
                var ticket = TicketProtector.Unprotect(authorization.Substring("Bearer ".Length).Trim());
                if (ticket != null && ticket.ExpiresUtc > DateTimeOffset.UtcNow)
                {
                    context.Request.User = new ClaimsPrincipal(ticket.Identity);
                }
            }

            return Next.Invoke(context);
        }
    }
}
