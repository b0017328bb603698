/*
 * Writes one audit log line after each action it marks has run. The line gives the caller, the
 * client address, the action label passed to the attribute, the HTTP method and path, and the
 * outcome. The logger factory is looked up for each request in the request's dependency scope.
 */
using System;
using System.Net.Http;
using System.Security.Claims;
using System.Web.Http.Filters;
using TelroTo.Common.Logging;
using TelroTo.WebApi.Extensions;

namespace TelroTo.WebApi.Attributes
{
    /// <summary>
    /// Writes the audit trail of an action: who did what ("Save GUS Settings"), from which
    /// address, and how it ended.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, AllowMultiple = true)]
    public class TrailAudit : ActionFilterAttribute
    {
        public TrailAudit(string action)
        {
            Action = action;
        }

        public string Action { get; }

        public override void OnActionExecuted(HttpActionExecutedContext actionExecutedContext)
        {
            var request = actionExecutedContext.Request;
            var logHelperFactory = (ILogHelperFactory)request.GetDependencyScope().GetService(typeof(ILogHelperFactory));
            // With no log helper factory registered in the scope, the action goes unaudited and
            // its result is left as it is.
            if (logHelperFactory == null)
            {
                return;
            }

            var principal = actionExecutedContext.ActionContext.RequestContext.Principal;
            // The user is the first "user_name" claim, then the identity name, then "anonymous".
            // For example, a caller with no such claim whose identity is named X is logged as X.
            var user = (principal as ClaimsPrincipal)?.FindFirst("user_name")?.Value ?? principal?.Identity?.Name ?? "anonymous";
            // An exception takes precedence over the response and gives "failed: " plus its
            // message. Otherwise the numeric status is used, so 403 gives "403". With neither an
            // exception nor a response, the result is "done".
            var result = actionExecutedContext.Exception != null
                ? "failed: " + actionExecutedContext.Exception.Message
                : ((int?)actionExecutedContext.Response?.StatusCode)?.ToString() ?? "done";

            // A logger is created for each audited request and disposed of as soon as the line is
            // written.
            using (var logger = logHelperFactory.CreateLoggerHelper("TrailAudit"))
            {
                logger.TraceInformation("Audit: user '{0}' from {1}: {2} ({3} {4}) {5}",
                    user, request.GetClientIpAddress(), Action, request.Method, request.RequestUri.AbsolutePath, result);
            }
        }
    }
}
