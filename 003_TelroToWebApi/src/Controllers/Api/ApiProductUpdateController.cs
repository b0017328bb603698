/*
 * Exposes product update operations under the versioned API prefix: listing and fetching updates,
 * refreshing the list, and starting downloads or installs either in bulk or for one update id.
 * Each action is a thin wrapper over the web proxy, and the write actions answer 303 See Other
 * pointing at the resource the proxy created, using the latest version constant. ResponseException
 * failures from the proxy are mapped by status: 400 and 409 pass their message through and are
 * logged as warnings, while other statuses and any other exception are logged as errors and become
 * 500. The single-id actions check that the update exists before delegating to the bulk proxy
 * calls.
 */
using System;
using System.Web.Http;
using System.Web.Http.ModelBinding;
using TelroTo.Common.Logging;
using TelroTo.Web.Proxy;
using IWebProxy = TelroTo.Web.Proxy.IWebProxy;
using TelroTo.Web.Proxy.Exceptions;
using TelroTo.WebApi.ModelBinders;
using TelroTo.Web.Model.Api;
using TelroTo.WebApi.Attributes;
using System.Collections.Generic;
using Swagger.Net.Annotations;
using System.Net;

namespace TelroTo.WebApi.Controllers.Api
{
    [RoutePrefix(ApiConstants.RoutePrefix)]
    public class ApiProductUpdateController : BaseController
    {
        /// <summary>
        /// Injected proxy; every action here reaches update data and operations only through it.
        /// </summary>
        private readonly IWebProxy _webProxy;

        public ApiProductUpdateController(
            ILogHelperFactory logHelperFactory,
            IWebProxy webProxy)
                : base(logHelperFactory)
        {
            _webProxy = webProxy;
        }

        /// <summary>
        /// Lists the updates matching the query, which the custom binder builds from the query
        /// string rather than the body; the proxy result is returned unchanged with 200.
        /// </summary>
        [SwaggerResponse(HttpStatusCode.OK, Type = typeof(IEnumerable<ProductUpdate>))]
        [SwaggerResponse(HttpStatusCode.BadRequest)]
        [RedirectToHttps]
        [Route("product-updates")]
        [HttpGet]
        [PrivilegeAuthorization("Api")]
        public IHttpActionResult Get([ModelBinder(typeof(QueryStringModelBinder))] ProductUpdateQuery query)
        {
            try
            {
                var result = _webProxy.GetUpdates(query);

                return Ok(result);
            }
            catch (Exception ex)
            {
                // The query is passed as details, so it appears as indented JSON in the log entry
                // next to the exception.
                LogError(ex, "An error occured while getting product updates", query);
                return InternalServerError();
            }
        }

        /// <summary>
        /// Asks the proxy to refresh the update list, then redirects the client to the list itself
        /// so a follow-up GET reads the refreshed data.
        /// </summary>
        [SwaggerResponse(HttpStatusCode.SeeOther)]
        [SwaggerResponse(HttpStatusCode.Conflict)]
        [RedirectToHttps]
        [Route("product-updates/refresh")]
        [HttpPost]
        [PrivilegeAuthorization("Api")]
        public IHttpActionResult Refresh()
        {
            try
            {
                _webProxy.RefreshProductUpdates();

                // The redirect uses the latest version no matter which version the request came in
                // on; with v5 this yields /api/v5/product-updates.
                var location = $"/api/{ApiConstants.LatestVersion}/product-updates";

                return SeeOther(location);
            }
            catch (ResponseException ex) when (ex.StatusCode == HttpStatusCode.BadRequest)
            {
                LogWarning(ex, "Unable to refresh product updates", new { ex.Message, ResponseErrors = ex.ResponseErrors});

                return BadRequest(ex.Message);
            }
            catch (ResponseException ex) when (ex.StatusCode == HttpStatusCode.Conflict)
            {
                LogWarning(ex, "Unable to refresh product updates", new { ex.Message, ResponseErrors = ex.ResponseErrors });

                return Conflict(ex.Message);
            }
            catch (ResponseException ex)
            {
                LogError(ex, "Unable to refresh product updates", new { ex.Message, ResponseErrors = ex.ResponseErrors });

                return InternalServerError();
            }
            catch (Exception ex)
            {
                LogError(ex, "An error occured while refreshing product updates");
                return InternalServerError();
            }
        }

        /// <summary>
        /// Starts a download of the updates named in the body and redirects to the download request
        /// that the proxy created.
        /// </summary>
        [SwaggerResponse(HttpStatusCode.SeeOther)]
        [SwaggerResponse(HttpStatusCode.BadRequest)]
        [SwaggerResponse(HttpStatusCode.Conflict)]
        [RedirectToHttps]
        [Route("product-updates/download")]
        [HttpPost]
        [PrivilegeAuthorization("Api")]
        [TrailAudit("Download Updates")]
        public IHttpActionResult Download([FromBody] DownloadUpdates downloadUpdates)
        {
            try
            {
                // The proxy returns the id of the request it created, and the redirect below is
                // built from it.
                var requestId = _webProxy.DownloadUpdates(downloadUpdates);

                // For example, a request id of 12 gives /api/v5/download-requests/12.
                var location = $"/api/{ApiConstants.LatestVersion}/download-requests/{requestId}";

                return SeeOther(location);
            }
            catch (ResponseException ex) when (ex.StatusCode == HttpStatusCode.BadRequest)
            {
                LogWarning(ex, "Unable to download product updates", new { ex.Message, ResponseErrors = ex.ResponseErrors });

                return BadRequest(ex.Message);
            }
            catch (ResponseException ex) when (ex.StatusCode == HttpStatusCode.Conflict)
            {
                LogWarning(ex, "Unable to download product updates", new { ex.Message, ResponseErrors = ex.ResponseErrors });

                return Conflict(ex.Message);
            }
            catch (ResponseException ex)
            {
                LogError(ex, "Unable to download product updates", new { ex.Message, ResponseErrors = ex.ResponseErrors });

                return InternalServerError();
            }
            catch (Exception ex)
            {
                LogError(ex, "An error occured while downloading product updates");
                return InternalServerError();
            }
        }

        /// <summary>
        /// Follows the same flow as the bulk download, but calls the proxy's install operation and
        /// redirects to the installation request.
        /// </summary>
        [SwaggerResponse(HttpStatusCode.SeeOther)]
        [SwaggerResponse(HttpStatusCode.BadRequest)]
        [SwaggerResponse(HttpStatusCode.Conflict)]
        [RedirectToHttps]
        [Route("product-updates/install")]
        [HttpPost]
        [PrivilegeAuthorization("Api")]
        [TrailAudit("Install Updates")]
        public IHttpActionResult Install([FromBody] InstallUpdates installUpdates)
        {
            try
            {
                var requestId = _webProxy.InstallUpdates(installUpdates);

                var location = $"/api/{ApiConstants.LatestVersion}/installation-requests/{requestId}";

                return SeeOther(location);
            }
            catch (ResponseException ex) when (ex.StatusCode == HttpStatusCode.BadRequest)
            {
                LogWarning(ex, "Unable to install product updates", new { ex.Message, ResponseErrors = ex.ResponseErrors });

                return BadRequest(ex.Message);
            }
            catch (ResponseException ex) when (ex.StatusCode == HttpStatusCode.Conflict)
            {
                LogWarning(ex, "Unable to install product updates", new { ex.Message, ResponseErrors = ex.ResponseErrors });

                return Conflict(ex.Message);
            }
            catch (ResponseException ex)
            {
                LogError(ex, "Unable to install product updates", new { ex.Message, ResponseErrors = ex.ResponseErrors });

                return InternalServerError();
            }
            catch (Exception ex)
            {
                LogError(ex, "An error occured while installing product updates");
                return InternalServerError();
            }
        }

        /// <summary>
        /// Fetches one update by id; the route constraint admits only integers, and a null result
        /// from the proxy becomes 404.
        /// </summary>
        [SwaggerResponse(HttpStatusCode.OK, Type = typeof(ProductUpdate))]
        [SwaggerResponse(HttpStatusCode.BadRequest)]
        [RedirectToHttps]
        [Route("product-updates/{gpackId:int}")]
        [HttpGet]
        [PrivilegeAuthorization("Api")]
        public IHttpActionResult Get([FromUri] int gpackId)
        {
            // Id 0 is answered as not found without calling the proxy; negative ids still reach
            // the proxy.
            if (gpackId == 0)
            {
                return NotFound();
            }

            try
            {
                var result = _webProxy.GetUpdate(gpackId);

                if (result == null)
                {
                    return NotFound();
                }

                return Ok(result);
            }
            catch (Exception ex)
            {
                LogError(ex, "An error occured while getting product update");
                return InternalServerError();
            }
        }

        /// <summary>
        /// Downloads a single update by turning the route id into a one-element DownloadUpdates and
        /// reusing the bulk proxy call.
        /// </summary>
        [SwaggerResponse(HttpStatusCode.SeeOther)]
        [SwaggerResponse(HttpStatusCode.NotFound)]
        [SwaggerResponse(HttpStatusCode.Conflict)]
        [RedirectToHttps]
        [Route("product-updates/{gpackId:int}/download")]
        [HttpPost]
        [PrivilegeAuthorization("Api")]
        [TrailAudit("Download Update")]
        public IHttpActionResult Download([FromUri] int gpackId, [FromBody] DownloadUpdate downloadUpdate)
        {
            if (gpackId == 0)
            {
                return NotFound();
            }

            try
            {
                // The existence check lets an unknown id yield 404 rather than whatever the
                // download call itself would report.
                var productUpdate = _webProxy.GetUpdate(gpackId);

                if (productUpdate == null)
                {
                    return NotFound();
                }

                // Only IncludePrerequisites is taken from the body, and the id always comes from
                // the route; for id 7 the proxy receives GpackIds = [7].
                var downloadUpdates = new DownloadUpdates
                {
                    GpackIds = new[] { gpackId },
                    IncludePrerequisites = downloadUpdate.IncludePrerequisites
                };

                var requestId = _webProxy.DownloadUpdates(downloadUpdates);

                var location = $"/api/{ApiConstants.LatestVersion}/download-requests/{requestId}";

                return SeeOther(location);
            }
            catch (ResponseException ex) when (ex.StatusCode == HttpStatusCode.BadRequest)
            {
                LogWarning(ex, "Unable to download product update", new { ex.Message, ResponseErrors = ex.ResponseErrors });

                return BadRequest(ex.Message);
            }
            catch (ResponseException ex) when (ex.StatusCode == HttpStatusCode.Conflict)
            {
                LogWarning(ex, "Unable to download product update", new { ex.Message, ResponseErrors = ex.ResponseErrors });

                return Conflict(ex.Message);
            }
            catch (ResponseException ex)
            {
                LogError(ex, "Unable to download product update", new { ex.Message, ResponseErrors = ex.ResponseErrors });

                return InternalServerError();
            }
            catch (Exception ex)
            {
                LogError(ex, "An error occured while downloading product update");
                return InternalServerError();
            }
        }

        /// <summary>
        /// Install counterpart of the single-id download, with the same zero check, existence
        /// lookup and wrapping, but sent through InstallUpdates.
        /// </summary>
        [SwaggerResponse(HttpStatusCode.SeeOther)]
        [SwaggerResponse(HttpStatusCode.NotFound)]
        [SwaggerResponse(HttpStatusCode.Conflict)]
        [RedirectToHttps]
        [Route("product-updates/{gpackId:int}/install")]
        [HttpPost]
        [PrivilegeAuthorization("Api")]
        [TrailAudit("Install Update")]
        public IHttpActionResult Install([FromUri] int gpackId, [FromBody] InstallUpdate installUpdate)
        {
            if (gpackId == 0)
            {
                return NotFound();
            }

            try
            {
                var productUpdate = _webProxy.GetUpdate(gpackId);

                if (productUpdate == null)
                {
                    return NotFound();
                }

                var installUpdates = new InstallUpdates
                {
                    GpackIds = new[] { gpackId },
                    IncludePrerequisites = installUpdate.IncludePrerequisites
                };

                var requestId = _webProxy.InstallUpdates(installUpdates);

                // The redirect points at the installation request the proxy created, not at the
                // update itself.
                var location = $"/api/{ApiConstants.LatestVersion}/installation-requests/{requestId}";

                return SeeOther(location);
            }
            catch (ResponseException ex) when (ex.StatusCode == HttpStatusCode.BadRequest)
            {
                LogWarning(ex, "Unable to install product update", new { ex.Message, ResponseErrors = ex.ResponseErrors });

                return BadRequest(ex.Message);
            }
            catch (ResponseException ex) when (ex.StatusCode == HttpStatusCode.Conflict)
            {
                LogWarning(ex, "Unable to install product update", new { ex.Message, ResponseErrors = ex.ResponseErrors });

                return Conflict(ex.Message);
            }
            catch (ResponseException ex)
            {
                LogError(ex, "Unable to install product update", new { ex.Message, ResponseErrors = ex.ResponseErrors });

                return InternalServerError();
            }
            catch (Exception ex)
            {
                LogError(ex, "An error occured while installing product update");
                return InternalServerError();
            }
        }
    }
}
