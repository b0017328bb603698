/*
 * Turns any exception that escapes a Web API action into a 500 response. A CustomException's own
 * message is sent back as the body and is not logged. Any other exception is traced as an error
 * together with the request line and request details, and the client gets only a fixed generic
 * message.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Web.Http;
using System.Web.Http.Filters;
using TelroTo.Common.Logging;
using TelroTo.WebApi.Helpers;

namespace TelroTo.WebApi.Handlers
{
    public class ExceptionHandlerFilterAttribute : ExceptionFilterAttribute
    {
        private readonly ILoggerHelper _logger;

        public ExceptionHandlerFilterAttribute(ILogHelperFactory logHelperFactory)
        {
            _logger = logHelperFactory.CreateLoggerHelper("ExceptionHandlerFilterAttribute");
        }

        public override void OnException(HttpActionExecutedContext actionExecutedContext)
        {
            // Only CustomException and types derived from it pass this cast; any other exception
            // leaves this variable null.
            var exception = actionExecutedContext.Exception as Common.Exceptions.CustomException;

            if (exception != null)
            {
                throw new HttpResponseException(
                    new HttpResponseMessage(HttpStatusCode.InternalServerError)
                    {
                        Content = new StringContent(actionExecutedContext.Exception.Message)
                    });
            }

            var request = actionExecutedContext.Request;
            var requestLog = LogHelper.GetRequestLog(request);
            var requestDetailLog = LogHelper.GetRequestDetailLog(request);
            // The logged text begins with the request line and then repeats it inside the details
            // block, next to the detail lines, with each wrapped in %% markers.
            var requestError = Environment.NewLine + "Details: An error occurred while processing the request." + Environment.NewLine + $"{requestLog}%%{requestDetailLog}%%";
            _logger.TraceError(actionExecutedContext.Exception, requestLog + requestError);
            
            throw new HttpResponseException(
                    new HttpResponseMessage(HttpStatusCode.InternalServerError)
                    {
                        Content = new StringContent("An error occurred.")
                    });
        }
    }
}
