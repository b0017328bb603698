/*
 * Lets callers on the local machine queue download requests through the web proxy and fetch them
 * back by id. POST answers 201 with the id the proxy returns, and GET answers with the stored
 * request or 404. Remote callers get 401, and proxy exceptions are logged and become 500.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Web.Http;
using System.Web.Http.Description;
using TelroTo.Common.Logging;
using TelroTo.Web.Model.Api.V1.DownloadRequests;
using TelroTo.Web.Proxy;
using IWebProxy = TelroTo.Web.Proxy.IWebProxy;
using TelroTo.WebApi.Attributes;

namespace TelroTo.WebApi.Controllers.Api.V1
{
    [ApiExplorerSettings(IgnoreApi = true)]
    public class ApiDownloadRequestV1Controller : ApiController
    {
        private readonly ILoggerHelper _logger;
        private readonly IWebProxy _webProxy;

        public ApiDownloadRequestV1Controller(ILogHelperFactory logHelperFactory, IWebProxy webProxy)
        {
            _logger = logHelperFactory.CreateLoggerHelper(nameof(ApiDownloadRequestV1Controller));
            _webProxy = webProxy;
        }

        /// <summary>
        /// Queue a request for the download of the specified product
        /// </summary>
        /// <param name="downloadRequestEntry">Download request entry</param>
        [RedirectToHttps]
        [Route("api/v1/DownloadRequests")]
        [HttpPost]
        public IHttpActionResult RequestDownload([FromBody] DownloadRequestEntry downloadRequestEntry)
        {
            // Locality is checked first, so a remote caller gets 401 even when the body is empty.
            if (!Request.IsLocal())
            {
                return StatusCode(HttpStatusCode.Unauthorized);
            }

            // An empty body binds to null and gets 400 without calling the proxy.
            if (downloadRequestEntry == null)
            {
                return BadRequest();
            }

            try
            {
                var id = _webProxy.QueueApiDownloadRequest(downloadRequestEntry);
                // The id is the body of the 201 response; no Location header is set.
                return
                    ResponseMessage(Request.CreateResponse(HttpStatusCode.Created, id));
            }
            catch (Exception e)
            {
                _logger.TraceError(e, "Failed to fulfill api download request");
                return InternalServerError();
            }
        }

        /// <summary>
        /// Get the download request using the specified id
        /// </summary>
        /// <param name="id">The download request id</param>
        [RedirectToHttps]
        [Route("api/v1/DownloadRequests/{id}")]
        [HttpGet]
        public IHttpActionResult GetDownloadRequest([FromUri]Guid id)
        {
            if (!Request.IsLocal())
            {
                return StatusCode(HttpStatusCode.Unauthorized);
            }

            try
            {
                var downloadRequest = _webProxy.GetApiDownloadRequest(id);
                // A null result from the proxy maps to 404 rather than 500.
                if (downloadRequest == null)
                {
                    return StatusCode(HttpStatusCode.NotFound);
                }
                return ResponseMessage(Request.CreateResponse(HttpStatusCode.OK, downloadRequest));
            }
            catch (Exception e)
            {
                // The id goes into the log so a failed lookup can be traced to its request.
                _logger.TraceError(e, "Failed to retrieve Download DownloadRequestId=" + id);
                return InternalServerError();
            }
        }
    }
}
