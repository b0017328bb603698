using System.Net;
using System.Net.Http;
using System.Web.Http;
using System.Web.Http.Description;
using TelroTo.WebApi.Controllers.Api.Errors;

namespace TelroTo.WebApi.Controllers.Api
{
    /// <summary>
    /// Answers the api/... addresses that no action serves (route "Web Api - Error 404").
    /// </summary>
    [ApiExplorerSettings(IgnoreApi = true)]
    public class WebApiController : ApiController
    {
        /// <summary>
        /// 404 with the API's error body, whatever the method.
        /// </summary>
        [AllowAnonymous]
        [AcceptVerbs("GET", "POST", "PUT", "DELETE", "PATCH", "HEAD", "OPTIONS")]
        public HttpResponseMessage ErrorNotFound()
        {
            return Request.CreateResponse(HttpStatusCode.NotFound, new ApiError
            {
                Code = (int)HttpStatusCode.NotFound,
                Message = "No API resource matches the request."
            });
        }
    }
}
