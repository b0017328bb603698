/*
 * Produces a bare 204 response for the given request, completed synchronously through
 * Task.FromResult; BaseController.NoContent returns it from actions that have nothing to send
 * back.
 */
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;

namespace TelroTo.WebApi.Controllers.Api
{
    public class NoContentResult : IHttpActionResult
    {
        private readonly HttpRequestMessage _request;

        public NoContentResult(HttpRequestMessage request)
        {
            _request = request;
        }

        public Task<HttpResponseMessage> ExecuteAsync(CancellationToken cancellationToken)
        {
            return Task.FromResult(_request.CreateResponse(HttpStatusCode.NoContent));
        }
    }
}
