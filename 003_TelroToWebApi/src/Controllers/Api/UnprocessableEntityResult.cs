/*
 * Produces a 422 response for the wrapped request, with the optional message as a UTF-8 text body.
 * A null message gives a response with no content.
 */
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;

namespace TelroTo.WebApi.Controllers.Api
{
    public class UnprocessableEntityResult : IHttpActionResult
    {
        private readonly HttpRequestMessage _request;
        private readonly string _message;

        public UnprocessableEntityResult(HttpRequestMessage request)
            : this(request, null)
        {
            _request = request;
        }

        public UnprocessableEntityResult(HttpRequestMessage request, string message)
        {
            _request = request;
            _message = message;
        }

        public Task<HttpResponseMessage> ExecuteAsync(CancellationToken cancellationToken)
        {
            // 422 is written as a cast integer, so this works whether or not the HttpStatusCode
            // enum has a named member for that status.
            var response = _request.CreateResponse((System.Net.HttpStatusCode) 422);

            if (_message != null)
            {
                // StringContent built with only an encoding labels the body as text/plain.
                response.Content = new StringContent(_message, Encoding.UTF8);
            }

            return Task.FromResult(response);
        }
    }
}
