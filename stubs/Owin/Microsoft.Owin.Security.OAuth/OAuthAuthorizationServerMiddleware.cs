// Stand-in for the OWIN libraries' OAuth 2.0 authorization server middleware (not served here): a POST of a
// form to the token endpoint goes through the provider's client validation, then its grant ("password":
// resource owner credentials), and gets a JSON answer holding a bearer token or an OAuth error.
using System;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using Newtonsoft.Json;

namespace Microsoft.Owin.Security.OAuth
{
    internal class OAuthAuthorizationServerMiddleware : OwinMiddleware
    {
        private readonly OAuthAuthorizationServerOptions _options;

        public OAuthAuthorizationServerMiddleware(OwinMiddleware next, OAuthAuthorizationServerOptions options)
            : base(next)
        {
            _options = options;
        }

        public override async Task Invoke(IOwinContext context)
        {
            var request = context.Request;
            if (!request.Path.Equals(_options.TokenEndpointPath) || (!_options.AllowInsecureHttp && !request.IsSecure))
            {
                await Next.Invoke(context).ConfigureAwait(false);
                return;
            }

            if (request.Method != "POST")
            {
                await SendAsync(context, 400, new { error = "invalid_request" }).ConfigureAwait(false);
                return;
            }

            string body;
            using (var reader = new StreamReader(request.Body, Encoding.UTF8))
            {
                body = await reader.ReadToEndAsync().ConfigureAwait(false);
            }

            var form = HttpUtility.ParseQueryString(body);
            var client = new OAuthValidateClientAuthenticationContext(_options);
            await _options.Provider.ValidateClientAuthentication(client).ConfigureAwait(false);
            if (!client.IsValidated)
            {
                await SendErrorAsync(context, client.Error ?? "invalid_client", client.ErrorDescription).ConfigureAwait(false);
                return;
            }

            if (!string.Equals(form["grant_type"], "password", StringComparison.Ordinal))
            {
                await SendErrorAsync(context, "unsupported_grant_type", null).ConfigureAwait(false);
                return;
            }

            var grant = new OAuthGrantResourceOwnerCredentialsContext(_options, request, form["username"], form["password"]);
            await _options.Provider.GrantResourceOwnerCredentials(grant).ConfigureAwait(false);
            if (!grant.IsValidated || grant.Identity == null)
            {
                await SendErrorAsync(context, grant.Error ?? "invalid_grant", grant.ErrorDescription).ConfigureAwait(false);
                return;
            }

            var issued = DateTimeOffset.UtcNow;
            var ticket = new AuthenticationTicket(grant.Identity, issued, issued + _options.AccessTokenExpireTimeSpan);
            await SendAsync(context, 200, new
            {
                access_token = TicketProtector.Protect(ticket),
                token_type = "bearer",
                expires_in = (long)_options.AccessTokenExpireTimeSpan.TotalSeconds,
            }).ConfigureAwait(false);
        }

        private static Task SendErrorAsync(IOwinContext context, string error, string description)
        {
            return SendAsync(context, 400, description == null ? (object)new { error } : new { error, error_description = description });
        }

        private static Task SendAsync(IOwinContext context, int statusCode, object content)
        {
            var bytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(content));
            var response = context.Response;
            response.StatusCode = statusCode;
            response.ContentType = "application/json;charset=UTF-8";
            response.ContentLength = bytes.Length;
            response.Headers["Cache-Control"] = new[] { "no-cache" };
            return response.Body.WriteAsync(bytes, 0, bytes.Length);
        }
    }
}
