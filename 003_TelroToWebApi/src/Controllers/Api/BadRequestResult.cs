/*
 * Wraps any content in a 400 response created from the request, so the request's content
 * negotiation picks the body format; BaseController uses it for structured error lists.
 */
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;

namespace TelroTo.WebApi.Controllers.Api
{
    public class BadRequestResult<T> : IHttpActionResult
    {
        private readonly HttpRequestMessage _request;
        private readonly T _content;

        public BadRequestResult(HttpRequestMessage request, T content)
        {
            _request = request;
            _content = content;
        }

        public Task<HttpResponseMessage> ExecuteAsync(CancellationToken cancellationToken)
        {
            return Task.FromResult(_request.CreateResponse(HttpStatusCode.BadRequest, _content));
        }
    }
}
