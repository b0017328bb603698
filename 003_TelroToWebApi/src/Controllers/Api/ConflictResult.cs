/*
 * Builds a 409 response for a request, with the optional message as a UTF-8 plain-text body;
 * BaseController.Conflict creates it with the message from a failed proxy call.
 */
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;

namespace TelroTo.WebApi.Controllers.Api
{
    public class ConflictResult : IHttpActionResult
    {
        private readonly HttpRequestMessage _request;
        private readonly string _message;

        public ConflictResult(HttpRequestMessage request) : this(request, null) { }

        public ConflictResult(HttpRequestMessage request, string message)
        {
            _request = request;
            _message = message;
        }

        public Task<HttpResponseMessage> ExecuteAsync(CancellationToken cancellationToken)
        {
            var result = _request.CreateResponse(HttpStatusCode.Conflict);

            // A null message leaves the response without a body, while an empty string still sets
            // one.
            if (_message != null)
            {
                result.Content = new StringContent(_message, Encoding.UTF8);
            }

            return Task.FromResult(result);
        }
    }
}
