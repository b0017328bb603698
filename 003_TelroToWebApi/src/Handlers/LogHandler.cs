/*
 * Traces each request at debug level before passing it to the inner handlers, and traces again
 * once the response arrives. It also stamps a GusVersion header on the response. The header value
 * is the product version read through the registry manager, or an empty string when that lookup
 * throws.
 */
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.WebApi.Helpers;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace TelroTo.WebApi.Handlers
{
    public class LogHandler : DelegatingHandler
    {
        private readonly ILoggerHelper _logger;
        private readonly IRegistryManager _registryManager;

        public LogHandler(IRegistryManager registryManager, ILogHelperFactory logHelperFactory)
        {
            _registryManager = registryManager;
            _logger = logHelperFactory.CreateLoggerHelper("LogHandler");
        }
        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            var requestLog = LogHelper.GetRequestLog(request);
            var requestDetailLog = LogHelper.GetRequestDetailLog(request);
            
            var requestInfo = requestLog + "%%"+requestDetailLog+"%%" ;
            _logger.TraceDebug(requestInfo);

            var response = base.SendAsync(request, cancellationToken);

            // Awaiting here rethrows any failure of the inner handlers, so a faulted task never
            // reaches AddGusVersionToResponse and no second trace or header is written for it.
            var result = await response;
            // The response trace reuses the request's detail text and request line, so nothing
            // from the response itself is logged.
            var responseDetailLog = requestDetailLog;

            var responseInfo =  LogHelper.GetRequestLog(request) + "%%" + responseDetailLog + "%%";
            _logger.TraceDebug(responseInfo);

            return await AddGusVersionToResponse(response, cancellationToken);
        }

        private Task<HttpResponseMessage> AddGusVersionToResponse(Task<HttpResponseMessage> responseTask, CancellationToken cancellationToken)
        {
            // The inner task has already completed because it was awaited above. If the token is
            // cancelled by the time the continuation is scheduled, the continuation is cancelled
            // instead of adding the header.
            responseTask = responseTask.ContinueWith(t =>
            {
                if (!t.IsFaulted)
                {
                    var response = t.Result;
                    response.Headers.Add("GusVersion", GetGusVersion());
                    return response;
                }
                return t.Result;
            }, cancellationToken);

            return responseTask;
        }

        private string GetGusVersion()
        {
            var version = string.Empty;

            try
            {
                version = _registryManager.GetProductVersionByProductName("Lantedor Update Service").ToString();
            }
            catch
            {
                //ignore
            }
 
            return version;
        }
    }
}
