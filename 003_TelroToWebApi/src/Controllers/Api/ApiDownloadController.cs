/*
 * Answers a GET for one download request on the v5 API by asking the injected web proxy for it.
 * The route only matches a GUID segment, so malformed IDs never reach the action. The empty GUID
 * and a null proxy result both give 404, and any exception from the proxy is logged and becomes a
 * bare 500.
 */
using TelroTo.Common.Logging;
using TelroTo.Web.Model.Api;
using TelroTo.Web.Proxy;
using IWebProxy = TelroTo.Web.Proxy.IWebProxy;
using TelroTo.WebApi.Attributes;
using Swagger.Net.Annotations;
using System;
using System.Net;
using System.Web.Http;

namespace TelroTo.WebApi.Controllers.Api
{
    /// <summary>
    /// The version segment is constrained to exactly v5, so other version strings find no route in
    /// this controller.
    /// </summary>
    [RoutePrefix("api/{version:regex(^(v5)$)}")]
    public class ApiDownloadController : BaseController
    {
        private readonly IWebProxy _webProxy;

        public ApiDownloadController(ILogHelperFactory logHelperFactory, IWebProxy webProxy)
            : base(logHelperFactory)
        {
            _webProxy = webProxy;
        }

        /// <summary>
        /// Gets the download request with the ID given.
        /// </summary>
        /// <param name="id">The ID of the download request.</param>
        [SwaggerResponse(HttpStatusCode.OK, Type = typeof(DownloadRequest))]
        [SwaggerResponse(HttpStatusCode.NotFound)]
        [RedirectToHttps]
        [Route("download-requests/{id:guid}"), HttpGet, PrivilegeAuthorization("Api")]
        public IHttpActionResult Get([FromUri] Guid id)
        {
            if (id == Guid.Empty)
            {
                return NotFound();
            }

            try
            {
                var downloadRequest = _webProxy.GetDownloadRequest(id);

                // A null from the proxy is the only sign that no such request exists.
                if (downloadRequest == null)
                {
                    return NotFound();
                }

                return Ok(downloadRequest);
            }
            catch (Exception e)
            {
                LogError(e, "An error occured while getting download request");

                return InternalServerError();
            }
        }
    }
}
