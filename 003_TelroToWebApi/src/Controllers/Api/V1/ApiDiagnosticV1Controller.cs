/*
 * Serves the diagnostics list from the web proxy on a single GET route that needs HTTPS and the
 * Api/Diagnostics privilege.
 */
using System;
using System.Collections.Generic;
using System.Web.Http;
using System.Web.Http.Description;
using TelroTo.Web.Model.Api.V1.Diagnostics;
using TelroTo.Web.Proxy;
using TelroTo.WebApi.Attributes;

namespace TelroTo.WebApi.Controllers.Api.V1
{
    [ApiExplorerSettings(IgnoreApi = true)]
    public class ApiDiagnosticV1Controller : ApiController
    {
        private readonly IWebProxy _webProxy;

        public ApiDiagnosticV1Controller(IWebProxy webProxy)
        {
            _webProxy = webProxy;
        }
        
        [RedirectToHttps]
        [PrivilegeAuthorization("Api/Diagnostics")]
        [Route("api/v1/Diagnostics")]
        [HttpGet]
        public IHttpActionResult GetDiagnostics()
        {
            try
            {
                return Ok(_webProxy.GetDiagnostics());
            }
            catch (Exception)
            {
                // Any exception from the proxy is caught here. The caller gets 200 with an empty
                // list, the same response as when there are no diagnostics.
                return Ok(new List<Diagnostic>());
            }
        }
    }
}
