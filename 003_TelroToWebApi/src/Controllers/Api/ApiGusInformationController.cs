/*
 * Serves one GET endpoint that fetches GUS information from the web proxy and returns it as JSON.
 * The JSON is written through a contract resolver built from the request's principal, so the
 * serialized output can vary with the caller. Any failure is logged through the base controller
 * and answered with a bare 500.
 */
using System;
using System.Web.Http;
using TelroTo.Common.Logging;
using TelroTo.Web.Proxy;
using IWebProxy = TelroTo.Web.Proxy.IWebProxy;
using TelroTo.Web.Model.Api;
using TelroTo.WebApi.Attributes;
using System.Net;
using Swagger.Net.Annotations;
using Newtonsoft.Json;
using TelroTo.WebApi.Controllers.Api.ContractResolver;

namespace TelroTo.WebApi.Controllers.Api
{
    [RoutePrefix(ApiConstants.RoutePrefix)]
    public class ApiGusInformationController : BaseController
    {
        private readonly IWebProxy _webProxy;

        public ApiGusInformationController(
            ILogHelperFactory logHelperFactory,
            IWebProxy webProxy)
                : base(logHelperFactory)
        {
            _webProxy = webProxy;
        }

        [SwaggerResponse(HttpStatusCode.OK, Type = typeof(GusInformation))]
        [RedirectToHttps]
        [Route("gus-information")]
        [HttpGet]
        [PrivilegeAuthorization("Api")]
        [AllowAnonymous]
        public IHttpActionResult Get()
        {
            try
            {
                var result = _webProxy.GetGusInformation();

                // A new settings object is built for each request because the resolver holds this
                // request's principal; the result goes out through Json with these settings rather
                // than through content negotiation.
                var settings = new JsonSerializerSettings { ContractResolver = new AuthorizePropertyContractResolver(RequestContext.Principal) };

                return Json(result, settings);
            }
            catch (Exception ex)
            {
                LogError(ex, "An error occured while getting GUS information");
                return InternalServerError();
            }
        }
    }
}
