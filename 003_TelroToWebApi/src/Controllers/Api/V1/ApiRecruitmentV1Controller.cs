/*
 * Accepts a recruitment request over HTTPS without user authorization. It validates the body and
 * passes it to the proxy, together with the client certificate taken from the current request.
 * Refusals raised as ResponseException become the HTTP response. Success is a plain 200.
 */
using System.Net;
using System.Net.Http;
using System.Web.Http;
using System.Web.Http.Description;
using System.Web.Http.Results;
using TelroTo.Common.Logging;
using TelroTo.Web.Model.Api.V1.Slaves.Recruitments;
using TelroTo.Web.Proxy;
using TelroTo.Web.Proxy.Exceptions;
using IWebProxy = TelroTo.Web.Proxy.IWebProxy;
using TelroTo.WebApi.Attributes;

namespace TelroTo.WebApi.Controllers.Api.V1
{
    [ApiExplorerSettings(IgnoreApi = true)]
    public class ApiRecruitmentV1Controller : ApiController
    {
        private readonly ILoggerHelper _logger;
        private readonly IWebProxy _webProxy;

        public ApiRecruitmentV1Controller(ILogHelperFactory logHelperFactory, IWebProxy webProxy)
        {
            _logger = logHelperFactory.CreateLoggerHelper(nameof(ApiRecruitmentV1Controller));
            _webProxy = webProxy;
        }

        /// <summary>
        /// A main update service recruits this machine, with its certificate as the client
        /// certificate; the refusals are the errors (ErrorCode, Message) of the answer.
        /// </summary>
        /// <param name="recruitmentRequest">The main update service and an administrator of this machine</param>
        [RedirectToHttps]
        [AllowAnonymous]
        [Route("api/v1/Slaves/RecruitmentRequest")]
        [HttpPost]
        public IHttpActionResult Recruit([FromBody] RecruitmentRequest recruitmentRequest)
        {
            // A body that is missing or fails to bind gives null or invalid model state. Both
            // cases return 400 with the model state errors.
            if (recruitmentRequest == null || !ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            try
            {
                // The certificate is read from this request, so the proxy sees the one the caller
                // presented on this connection.
                _webProxy.Recruit(new MasterRecruitmentRequest { RecruitmentRequest = recruitmentRequest, Certificate = Request.GetClientCertificate() });
            }
            catch (ResponseException exception)
            {
                // Only ResponseException is caught and turned into a response. Any other exception
                // leaves the action unhandled.
                _logger.TraceWarning(exception, $"Recruitment by {recruitmentRequest.MainGusAddress} refused.");
                return new ResponseMessageResult(Request.CreateResponse(exception.StatusCode, exception.ResponseErrors));
            }

            return Ok();
        }
    }
}
