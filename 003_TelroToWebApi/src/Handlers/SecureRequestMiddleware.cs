/*
 * OWIN middleware that adds four security headers to each response before handing the request to
 * the next component. They are a Content-Security-Policy, frame options limited to the same
 * origin, browser XSS filtering in block mode, and nosniff. The header list, including the policy
 * text, is built once in the constructor and reused for every request.
 */
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using System.Threading.Tasks;
using TelroTo.Common.Constants;
using TelroTo.Common.Logging;
using Microsoft.Owin;

namespace TelroTo.WebApi.Handlers
{
    [ExcludeFromCodeCoverage]
    public class SecureRequestMiddleware
    {
        private const string CspHeaderName = @"Content-Security-Policy";
        private const string CspReportHeaderName = @"Content-Security-Policy-Report-Only";
        private const string FrameOptionsHeaderName = @"X-Frame-Options";
        private const string XssProtectionHeaderName = @"X-Xss-Protection";
        private const string ContentTypeOptions = @"X-Content-Type-Options";

        private readonly ILoggerHelper _logger;
        private System.Func<IDictionary<string, object>, Task> _next;
        private readonly bool _useSsl;
        private readonly bool _enableTrace;
        private readonly int _port;
        private readonly IList<KeyValuePair<string, string>> _secureHeaders;
     

        public SecureRequestMiddleware(
            System.Func<IDictionary<string, object>, Task> next,
            ILogHelperFactory logHelperFactory)
        {

            _next = next;
            _logger = logHelperFactory.CreateLoggerHelper("SecureRequestMiddleware");
            // These three fields must be set before the header list below, because GetCspHeader
            // reads them while the list initializer runs.
            _useSsl = true;
            // The debug setting is read only here, so changing the log level later does not add or
            // remove the report-uri directive.
            _enableTrace = _logger.IsDebugEnabled;
            _port = GlobalConstants.GetHttpsWebApiPort();
            _secureHeaders = new List<KeyValuePair<string, string>>
            {
                GetCspHeader(),
                new KeyValuePair<string, string>(FrameOptionsHeaderName, "SAMEORIGIN"),
                new KeyValuePair<string, string>(XssProtectionHeaderName, "1; mode=block"),
                new KeyValuePair<string, string>(ContentTypeOptions, "nosniff")
            };
    }

        public async Task Invoke(IDictionary<string, object> environment)
        {
            var context = new OwinContext(environment);

            foreach (var header in _secureHeaders)
            {
                // The headers are added before the next component runs, so they are already on the
                // response whatever that component writes.
                context.Response.Headers.Add(header.Key, new[] { header.Value });
            }

            await _next(environment);
        }

        private KeyValuePair<string, string> GetCspHeader()
        {
            var protocol = _useSsl ? "wss" : "ws";

            // No extra script origins are listed, so script-src ends with an empty join and a
            // space before its semicolon.
            var trustedWebSites = new string[0];

            var tracePath = "/trace";

            var defaultSrc = "default-src 'self';";

            var scriptSrc = $"script-src 'self' 'unsafe-inline' 'unsafe-eval' {string.Join(" ", trustedWebSites)};";

            var accessibleFontLink = new[] { "https://fonts.googleapis.com/" };
            var styleSrc = $"style-src 'self' 'unsafe-inline' {string.Join(" ", accessibleFontLink)};";
            var imageSrc = "img-src 'self' data:;";

            var accessibleFont = new[] { "https://fonts.gstatic.com/" };
            var fontSrc = $"font-src 'self' {string.Join(" ", accessibleFont)};";

            var mediaSrc = $"media-src blob: 'self';";

            var connectSrc = $"connect-src 'self' {protocol}://*:{_port}/signalr/;";

            // With debug tracing on, browsers are told to report policy violations to /trace.
            // Otherwise the directive is empty and the header value ends with a space.
            var reportUri = _enableTrace ? $"report-uri {tracePath};" : string.Empty;

            var cspHeaderValue = $"{defaultSrc} {scriptSrc} {styleSrc} {imageSrc} {fontSrc} {mediaSrc} {connectSrc} {reportUri}";

            return new KeyValuePair<string, string>(@"Content-Security-Policy", cspHeaderValue);
        }
    }
}
