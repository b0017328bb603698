/*
 * Accepts trace messages from clients as JSON and writes them to the debug log, tagged with the
 * caller's IP address. The endpoint only answers while debug logging is enabled.
 */
using System;
using System.Net.Http;
using System.Web.Http;
using TelroTo.Common.Logging;
using TelroTo.WebApi.Extensions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace TelroTo.WebApi.Controllers.Web
{
    public class WebDebugController : ApiController
    {
        private readonly ILoggerHelper _logger;

        public WebDebugController(ILogHelperFactory logHelperFactory)
        {
            _logger = logHelperFactory.CreateLoggerHelper(nameof(WebDebugController));
        }


        [HttpPost]
        [AllowAnonymous]
        [Route("Trace")]
        public IHttpActionResult Trace(HttpRequestMessage request)
        {
            // When debug logging is off the endpoint returns 404 rather than 403, so it looks as
            // if the route does not exist.
            if(!_logger.IsDebugEnabled)
                return NotFound();

            // The action is synchronous, so the body is read by blocking on the read task.
            var content = request.Content.ReadAsStringAsync().Result;
            JObject json;
            try
            {
                // JObject.Parse accepts only a JSON object; a bare array or value is rejected as
                // invalid content.
                json = JObject.Parse(content);
            }
            catch (Exception ex)
            {
                _logger.TraceDebug(ex, $"An error occurred processing client trace{Environment.NewLine}Details:{Environment.NewLine}Unable to parse JSON content.");
                return BadRequest("Invalid JSON content.");
            }

            // This is null when no OWIN context is attached, and the message then shows empty
            // parentheses.
            var clientIp = request.GetClientIpAddress();

            var message = $"Client Trace ({clientIp})";
            _logger.TraceDebug($"{message}{Environment.NewLine}Details:{Environment.NewLine}{json.ToString(Formatting.Indented)}");

            return Ok();
        }
    }
}
