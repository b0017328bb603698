/*
 * Web API endpoints through which slave agents enroll, renew their certificate and report their
 * state, products, available updates and update results, each forwarded to the web proxy.
 * Enrollment is anonymous, while the other actions carry SlavePrivilegeAuthorization. Certificate
 * renewal also requires a gusid claim equal to the route id. State, product and update reports are
 * handed to a background task and answered 200 at once, while update results are passed on
 * synchronously under a callback id read from the request. Enrollment and renewal failures are
 * logged at debug level with their details between %% markers, and the caller only gets a fixed
 * message or a bare 500.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using System.Web.Http;
using System.Web.Http.Description;
using TelroTo.Common.Exceptions;
using TelroTo.Common.Logging;
using TelroTo.Web.Model.Api.V1.Slaves.Enrollments;
using TelroTo.Web.Model.Api.V1.Slaves.Products;
using TelroTo.Web.Model.Api.V1.Slaves.States;
using TelroTo.Web.Model.Api.V1.Slaves.UpdateResults;
using TelroTo.Web.Model.Api.V1.Slaves.Updates;
using TelroTo.Web.Proxy;
using IWebProxy = TelroTo.Web.Proxy.IWebProxy;
using TelroTo.WebApi.Attributes;
using TelroTo.WebApi.Extensions;

namespace TelroTo.WebApi.Controllers.Api.V1
{
    [ApiExplorerSettings(IgnoreApi = true)]
    public class ApiSlaveV1Controller : ApiController
    {
        /// <summary>
        /// Created from the factory for each controller instance and disposed in Dispose.
        /// </summary>
        private readonly ILoggerHelper _logger;
        private readonly IWebProxy _webProxy;

        public ApiSlaveV1Controller(ILogHelperFactory logHelperFactory, IWebProxy webProxy)
        {
            _logger = logHelperFactory.CreateLoggerHelper(nameof(ApiSlaveV1Controller));
            _webProxy = webProxy;
        }

        /// <summary>
        /// Enroll a new agent into Lantedor Update
        /// </summary>
        /// <param name="slaveEnrollmentRequest">Enrollment informations</param>
        [RedirectToHttps]
        [AllowAnonymous]
        [Route("api/v1/Slaves/Enroll")]
        [HttpPost]
        public IHttpActionResult EnrollSlave([FromBody] SlaveEnrollmentRequest slaveEnrollmentRequest)
        {
            // Certificate and IsLocal come from the connection and overwrite whatever the body
            // carried, so the proxy sees the transport's values.
            slaveEnrollmentRequest.Certificate = Request.GetClientCertificate();
            slaveEnrollmentRequest.IsLocal = Request.IsLocal();

            SlaveEnrollmentState slaveEnrollmentState;
            try
            {
                slaveEnrollmentState = _webProxy.EnrollSlave(slaveEnrollmentRequest);
            }
            catch (ValidationException ve)
            {
                // ValidationException gives 400 with a fixed message; the error code and the
                // request's string form are logged but not returned. This catch must come before
                // the general one.
                const string msg = "Unable to enroll slave";
                string details = Environment.NewLine +
                                 "Details:" + string.Format("{0}ErrorCode={1}", Environment.NewLine, ve.ErrorCode) +
                                 Environment.NewLine +
                                 "Request:" + string.Format("{0}{1}", Environment.NewLine, slaveEnrollmentRequest);

                // Debug level, because it is too verbose
                _logger.TraceDebug(ve, msg + "%%" + details + "%%");

                return BadRequest(msg);
            }
            catch (Exception e)
            {
                // Any other failure becomes a bare 500, with the request logged the same way.
                const string msg = "An error occurred while enrolling slave";
                string details = Environment.NewLine + "Details:" + Environment.NewLine +
                                 "Request:" + string.Format("{0}{1}", Environment.NewLine, slaveEnrollmentRequest);

                // Debug level, because it is too verbose
                _logger.TraceDebug(e, msg + "%%" + details + "%%");

                return InternalServerError();
            }

            return Ok(slaveEnrollmentState);
        }

        /// <summary>
        /// Update the slave certificate
        /// </summary>
        /// <param name="id">The slave identifier</param>
        /// <param name="slaveCertificate">The new certificate</param>
        [RedirectToHttps]
        [Route("api/v1/Slaves/{id}/Certificate")]
        [HttpPost]
        [SlavePrivilegeAuthorization]
        public IHttpActionResult UpdateSlaveCertificate(string id, [FromBody] SlaveCertificate slaveCertificate)
        {
            // Called before the try block, so its HttpResponseException reaches Web API as 401 or
            // 403 instead of being caught below and turned into 500.
            EnsureHasClaim("https://schemas.lantedor.com/gus/identity/claims/v1/gusid", id);

            try
            {
                var gusId = id;
                var success = _webProxy.UpdateSlaveCertificate(gusId, slaveCertificate);
                // A false result from the proxy answers 404.
                if (!success)
                {
                    return NotFound();
                }
            }
            catch (ValidationException ve)
            {
                // For renewal failures only the route id is logged, not the certificate.
                const string msg = "Unable to reenroll slave";
                var details = Environment.NewLine +
                              "Details:" + string.Format("{0}ErrorCode={1}", Environment.NewLine, ve.ErrorCode) +
                              Environment.NewLine +
                              "Request:" +
                              Environment.NewLine +
                              "SlaveId=" + id;

                // Debug level, because it is too verbose
                _logger.TraceDebug(ve, msg + "%%" + details + "%%");

                return BadRequest(msg);
            }
            catch (Exception e)
            {
                const string msg = "An error occurred while reenrolling slave";
                var details = Environment.NewLine +
                              "Details:" +
                              Environment.NewLine +
                              "Request:" +
                              Environment.NewLine +
                              "SlaveId=" + id;

                // Debug level, because it is too verbose
                _logger.TraceDebug(e, msg + "%%" + details + "%%");

                return InternalServerError();
            }

            return Ok();
        }

        /// <summary>
        /// Throws HttpResponseException, which Web API turns into the response. The result is 401
        /// when the principal is not a ClaimsPrincipal or is not authenticated, and 403 when no
        /// claim matches both type and value. Both comparisons ignore case, so a claim value ABC
        /// matches route id abc.
        /// </summary>
        private void EnsureHasClaim(string claimType, string claimValue)
        {
            var principal = RequestContext.Principal as System.Security.Claims.ClaimsPrincipal;

            if (principal == null)
            {
                throw new HttpResponseException(HttpStatusCode.Unauthorized);
            }

            if (!principal.Identity.IsAuthenticated)
            {
                throw new HttpResponseException(HttpStatusCode.Unauthorized);
            }

            if (!principal.HasClaim(x => x.Type.Equals(claimType, StringComparison.InvariantCultureIgnoreCase) &&
                                         x.Value.Equals(claimValue, StringComparison.InvariantCultureIgnoreCase)))
            {
                throw new HttpResponseException(HttpStatusCode.Forbidden);
            }
        }

        /// <summary>
        /// Report general info about the state of a slave
        /// </summary>
        /// <param name="gusState">General info about a slave</param>
        [RedirectToHttps]
        [SlavePrivilegeAuthorization]
        [Route("api/v1/Slave/State")]
        [HttpPost]
        public IHttpActionResult SetSlaveGusState([FromBody] GusState gusState)
        {
            // fire and forget
            Task.Run(() =>
            {
                var gusId = Request.TryGetGusId();
                _webProxy.SetSlaveGusState(gusId, gusState);
                return;
            });

            // Ok is returned once the task is queued, so the response does not show whether the
            // proxy stored the state. An exception inside the task does not reach the caller.
            return Ok();
        }


        /// <summary>
        /// Report installed product status on a slave
        /// </summary>
        /// <param name="products">Collection of status and health of installed products on a slave</param>
        [RedirectToHttps]
        [SlavePrivilegeAuthorization]
        [Route("api/v1/Slave/Products")]
        [HttpPost]
        public IHttpActionResult SetSlaveProducts([FromBody] IEnumerable<Product> products)
        {
            // fire and forget
            Task.Run(() =>
            {
                var gusId = Request.TryGetGusId();
                _webProxy.SetSlaveProducts(gusId, products);
                return;
            });

            // Same fire-and-forget handling as the state report.
            return Ok();
        }

        /// <summary>
        /// Report latest known available updates for a slave
        /// </summary>
        /// <param name="updates">List of updates for productid</param>
        [RedirectToHttps]
        [SlavePrivilegeAuthorization]
        [Route("api/v1/Slave/Updates")]
        [HttpPost]
        public IHttpActionResult SetSlaveUpdates([FromBody] IEnumerable<Update> updates)
        {
            // fire and forget
            Task.Run(() =>
            {
                var gusId = Request.TryGetGusId();
                _webProxy.SetSlaveUpdates(gusId, updates);
                return;
            });

            return Ok();
        }

        /// <summary>
        /// Report latest download for update status for a slave
        /// </summary>
        /// <param name="updateResults">Collection of update result contaitning Download progress</param>
        [RedirectToHttps]
        [SlavePrivilegeAuthorization]
        [Route("api/v1/Slave/UpdateResults")]
        [HttpPost]
        public IHttpActionResult SetSlaveUpdateResults([FromBody] IEnumerable<UpdateResult> updateResults)
        {
            var callbackId = Request.TryGetCallbackId();

            // Unlike the reports above, this runs inside the request. An empty callback id gives
            // 400 before the proxy is called, and proxy exceptions propagate because nothing
            // catches them.
            if (callbackId == Guid.Empty)
            {
                return BadRequest();
            }

            _webProxy.SetSlaveUpdateResults(callbackId, updateResults);
            return Ok();
        }


        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            // The logger belongs to this controller, so it is disposed only on the explicit
            // dispose path, not when disposing is false.
            if (disposing)
            {
                _logger?.Dispose();
            }
        }
    }
}
