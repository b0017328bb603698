/*
 * Exposes anonymous proxy endpoints that let callers check this machine's connectivity, disk
 * space, download state and GUS configuration, and queue or look up download requests. Every
 * action forwards to the injected IWebProxy. The controller adds only routing and HTTP status
 * mapping. For download requests it also builds a trace list from the caller's GUS id and trace
 * route, both read from the request.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Web.Http;
using System.Web.Http.Description;
using System.Web.Http.Results;
using TelroTo.Common.Logging;
using TelroTo.Web.Model.Api.V1.Proxy;
using TelroTo.Web.Proxy;
using IWebProxy = TelroTo.Web.Proxy.IWebProxy;
using TelroTo.Web.Proxy.Exceptions;
using TelroTo.WebApi.Extensions;

namespace TelroTo.WebApi.Controllers.Api.V1
{
    [ApiExplorerSettings(IgnoreApi = true)]
    public class ApiProxyV1Controller : ApiController
    {
        private readonly ILoggerHelper _logger;
        private readonly IWebProxy _webProxy;

        public ApiProxyV1Controller(ILogHelperFactory logHelperFactory, IWebProxy webProxy)
        {
            _logger = logHelperFactory.CreateLoggerHelper(nameof(ApiProxyV1Controller));
            _webProxy = webProxy;
        }

        [AllowAnonymous]
        [Route("api/v1/Proxy/HasInternet")]
        [HttpGet]
        public bool HasInternet()
        {
            return _webProxy.HasInternet();
        }

        [AllowAnonymous]
        [Route("api/v1/Proxy/HasDiskSpace")]
        [HttpPost]
        public bool HasDiskSpace([FromBody] string fileUrl)
        {
            return _webProxy.HasDiskSpace(fileUrl);
        }

        [AllowAnonymous]
        [Route("api/v1/Proxy/CurrentDownloadInformation")]
        [HttpGet]
        public CurrentDownloadInfo GetCurrentDownloadInformation()
        {
            return _webProxy.GetCurrentDownloadInformation();
        }

        [AllowAnonymous]
        [Route("api/v1/Proxy/DownloadToken")]
        [HttpGet]
        public string GetDownloadToken()
        {
            return _webProxy.GetLegacyDownloadToken();
        }

        [AllowAnonymous]
        [Route("api/v1/Proxy/IsStandalone")]
        [HttpGet]
        public bool IsStandalone()
        {
            // Returns true only when the proxy reports GusType.Standalone. Any other type gives
            // false.
            return _webProxy.ApiProxyGetGusType() == GusType.Standalone;
        }

        [AllowAnonymous]
        [Route("api/v1/Proxy/IsLocal")]
        [HttpGet]
        public bool IsLocal()
        {
            // Answered from the incoming request itself rather than the proxy, so the result
            // depends on how this caller reached the server.
            return Request.IsLocal();
        }

        [AllowAnonymous]
        [Route("api/v1/Proxy/MasterGusParameters")]
        [HttpGet]
        public MasterGusParameters GetMasterGusParameters()
        {
            return _webProxy.ApiProxyGetMasterGusParameters();
        }

        [AllowAnonymous]
        [Route("api/v1/Proxy/DownloadGpackForPeer")]
        [HttpPut]
        public void DownloadGpackForPeer([FromBody] GpackItemAndRegexWrapper item)
        {
            _webProxy.DownloadGpackItemForPeer(item);
        }

        [AllowAnonymous]
        [Route("api/v1/Proxy/DownloadRequests")]
        [HttpPost]
        public IHttpActionResult RequestDownload([FromBody] DownloadRequestEntry downloadRequestEntry)
        {
            try
            {
                // If the caller's GUS id cannot be read, the literal UnknownGusId is used instead.
                // This means the trace always gets one more entry.
                var ownerId = Request.TryGetGusId() ?? "UnknownGusId";
                var trace   = Request.TryGetGusTraceRoute();

                // The trace route is a comma-separated list, and a null trace becomes an empty
                // list. For example, trace "a,b" with owner "c" gives [a, b, c], so the caller is
                // appended after the hops it reported. With no trace, the list is just [c].
                var traces = trace?.Split(',')?.ToList() ?? new System.Collections.Generic.List<string>();
                traces.Add(ownerId);

                // The proxy receives the entry and the full trace list and returns the id of the
                // queued request.
                var downloadRequestId = _webProxy.QueueApiDownloadRequest(downloadRequestEntry, traces);
                
                // A queued request is answered with 201 Created, with the new request id as the
                // body.
                return new ResponseMessageResult(Request.CreateResponse(HttpStatusCode.Created, downloadRequestId));
            }
            catch (ResponseException ex)
            {
                _logger.TraceError(ex, "Failed to fulfill api download request");
                // A ResponseException carries its own status code and error list, and both are
                // passed straight to the caller.
                return new ResponseMessageResult(Request.CreateResponse(ex.StatusCode, ex.ResponseErrors));
            }
            catch (Exception ex)
            {
                _logger.TraceError(ex, "Failed to fulfill api download request");
                // Any other failure is logged and answered with a bare 500.
                return InternalServerError();
            }
        }

        [AllowAnonymous]
        [Route("api/v1/Proxy/DownloadRequests/{id}")]
        [HttpGet]
        public IHttpActionResult GetDownloadRequest([FromUri] Guid id)
        {
            try
            {
                var downloadRequest = _webProxy.GetProxyDownloadRequest(id);

                // A null result from the proxy means the id is unknown, which gives 404.
                if (downloadRequest == null)
                {
                    return StatusCode(HttpStatusCode.NotFound);
                }

                return new ResponseMessageResult(Request.CreateResponse(HttpStatusCode.OK, downloadRequest));
            }
            catch (Exception ex)
            {
                _logger.TraceError(ex, $"Failed to retrieve Download DownloadRequestId={id}");
                return InternalServerError();
            }
        }
    }
}
