/*
 * Builds a 303 See Other response for the request it was given, optionally with a Location header.
 * The one-argument constructor passes a null location, which leaves the header unset.
 */
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;

namespace TelroTo.WebApi.Controllers.Api
{
    public class SeeOtherResult : IHttpActionResult
    {
        private readonly HttpRequestMessage _request;
        private readonly Uri _location;

        public SeeOtherResult(HttpRequestMessage request)
            :this(request, null)
        {            
        }

        public SeeOtherResult(HttpRequestMessage request, Uri location)
        {
            _request = request;
            _location = location;
        }

        public Task<HttpResponseMessage> ExecuteAsync(CancellationToken cancellationToken)
        {
            var response = _request.CreateResponse(System.Net.HttpStatusCode.SeeOther);

            if (_location != null)
            {
                response.Headers.Location = _location;
            }

            // The response is built synchronously and wrapped in a completed task, so the
            // cancellation token is never consulted.
            return Task.FromResult(response);
        }
    }
}
