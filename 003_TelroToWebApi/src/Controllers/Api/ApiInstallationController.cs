/*
 * Looks up one installation request by GUID for the v5 API through the injected web proxy and
 * returns it with 200. An all-zero GUID gets a 404 without the proxy being called, and a null
 * proxy result also gives 404. Any exception is logged with a fixed message and returned as a 500
 * with no body.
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
    [RoutePrefix("api/{version:regex(^(v5)$)}")]
    public class ApiInstallationController : BaseController
    {
        private readonly IWebProxy _webProxy;

        public ApiInstallationController(ILogHelperFactory logHelperFactory, IWebProxy webProxy)
            : base(logHelperFactory)
        {
            _webProxy = webProxy;
        }

        /// <summary>
        /// Gets the installation request with the ID given.
        /// </summary>
        /// <param name="id">The ID of the installation request.</param>
        [SwaggerResponse(HttpStatusCode.OK, Type = typeof(InstallationRequest))]
        [SwaggerResponse(HttpStatusCode.NotFound)]
        [RedirectToHttps]
        [Route("installation-requests/{id:guid}"), HttpGet, PrivilegeAuthorization("Api")]
        public IHttpActionResult Get([FromUri] Guid id)
        {
            // The guid route constraint still accepts the all-zero GUID, so it is turned away here
            // before the proxy call.
            if (id == Guid.Empty)
            {
                return NotFound();
            }

            try
            {
                var installationRequest = _webProxy.GetInstallationRequest(id);

                if (installationRequest == null)
                {
                    return NotFound();
                }

                return Ok(installationRequest);
            }
            catch (Exception e)
            {
                // The caught exception is logged but never sent to the client.
                LogError(e, "An error occured while getting installation request");

                return InternalServerError();
            }
        }
    }
}
