/*
 * A Web API controller that serves the Web/Home endpoints. They list servers and workstations with
 * their alerts, transitions and update results, start updates on machines, and read or set
 * per-machine update selections. Most actions pass straight through to the injected IWebProxy and
 * return its result as is. The Security Center installation options action instead maps the
 * request to a business request, sends it through the mediator, and maps the reply back. Every
 * action carries RedirectToHttps and PrivilegeAuthorization("Web"). Caught failures are logged and
 * become error responses: ResponseException keeps the proxy's status and errors, and other
 * exceptions become 500 with a fixed message.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;

using BusinessUpdates = TelroTo.Business.Model.Updates;
using TelroTo.Common.Logging;
using TelroTo.Common.RequestHandlers;
using TelroTo.Common.Resources;
using TelroTo.Web.Model.Web.Authentication;
using TelroTo.Common.Helpers;
using TelroTo.Web.Model.Web.Products.UpdateSelection;
using TelroTo.WebApi.Attributes;
using TelroTo.Common.Extensions;
using TelroTo.Web.Proxy;
using IWebProxy = TelroTo.Web.Proxy.IWebProxy;
using TelroTo.Web.Proxy.Exceptions;
using TelroTo.Web.Model.Web.Alerts;
using TelroTo.Web.Model.Web.Slaves;
using TelroTo.Web.Model.Web.Updates;
using TelroTo.Web.Model.Web.Updates.UpdateSelection;


namespace TelroTo.WebApi.Controllers.Web
{
    public class WebHomeController : ApiController
    {
        /// <summary>
        /// The logger is created once in the constructor, and every action that catches an
        /// exception logs through it before building its error response.
        /// </summary>
        readonly ILoggerHelper _logger;
        /// <summary>
        /// Used only by GetSecurityCenterInstallationOptions, to convert between the web models and
        /// the BusinessUpdates models in both directions.
        /// </summary>
        readonly IMappingHelper _mappingHelper;
        readonly IWebProxy _webProxy;
        /// <summary>
        /// Used only by GetSecurityCenterInstallationOptions; all other actions go through
        /// _webProxy.
        /// </summary>
        readonly IMediator _mediator;

        public WebHomeController(ILogHelperFactory logHelperFactory, IMappingHelper mappingHelper, IWebProxy webProxy, IMediator mediator)
        {
           _mappingHelper = mappingHelper;
           _webProxy = webProxy;
           // nameof keeps the logger's name in step with the class name if the class is renamed.
           _logger = logHelperFactory.CreateLoggerHelper(nameof(WebHomeController));
           _mediator = mediator;
        }

        #region Slaves

        [RedirectToHttps, PrivilegeAuthorization("Web"), Route("Web/Home/Slaves/Servers"), HttpGet]
        public IEnumerable<Slave> GetHomeServers()
        {
            return _webProxy.GetWebHomeServers();
        }

        [RedirectToHttps, PrivilegeAuthorization("Web"), Route("Web/Home/Slaves/Workstations"), HttpGet]
        public IEnumerable<Slave> GetHomeWorkstations()
        {
            return _webProxy.GetWebHomeWorkstations();
        }

        [RedirectToHttps, PrivilegeAuthorization("Web"), Route("Web/Home/Slaves/{id}/UpdateResults"), HttpGet]
        public async Task<ProductInstallationResults> GetSlaveUpdateResults(string id)
        {
            return await _webProxy.GetSlaveUpdateResultsAsync(id);
        }

        [RedirectToHttps, PrivilegeAuthorization("Web"), Route("Web/Home/Slaves/{id}/Alerts"), HttpGet]
        public IEnumerable<Alert> GetSlaveAlerts(string id)
        {
            return _webProxy.GetSlaveAlerts(id);
        }

        /// <summary>
        /// Tagged with TrailAudit under the given label, so this update action carries its own
        /// description next to the authorization attribute.
        /// </summary>
        [RedirectToHttps, PrivilegeAuthorization("Web"), TrailAudit("Download or Install Updates on Machines")]
        [Route("Web/Home/Slaves/Update"), HttpPost]
        public void UpdateMachines([FromBody] SlavesUpdateInformation slavesUpdateInformation)
        {
            // Any exception from the proxy is logged and replaced by an HttpResponseException with
            // status 500 and the resource message as body. The caller never sees the exception
            // text. On success the void action produces an empty response.
            try
            {
               _webProxy.UpdateSlaveProducts(slavesUpdateInformation);
            }
            catch (Exception exception)
            {
               _logger.TraceError(exception, "An error occured while trying to update slaves");

               throw new HttpResponseException(new HttpResponseMessage(HttpStatusCode.InternalServerError)
               {
                  Content = new StringContent(CommonResources.STE_MESSAGE_FAILED_TO_UPDATE_SLAVES)
               });
            }
        }

        [RedirectToHttps, PrivilegeAuthorization("Web"), Route("Web/Home/Slaves/Updates/SecurityCenter/InstallationOptions"), HttpPost]
        public async Task<IHttpActionResult> GetSecurityCenterInstallationOptions([FromBody] GetSecurityCenterInstallationOptionsRequest request, CancellationToken cancellationToken = default(CancellationToken))
        {
            // A null body or an empty SelectedMachines gets 400 before any mapping or mediator
            // work is done.
            if (request == null || request.SelectedMachines.IsNullOrEmpty())
            {
                return BadRequest();
            }

            try
            {
                // The mediator works on the business request type, so the bound web request is
                // mapped to it first.
                var idRequest = _mappingHelper.Map<GetSecurityCenterInstallationOptionsRequest, BusinessUpdates.GetSecurityCenterInstallationOptionsRequest>(request);
                // The cancellation token is forwarded to the mediator. If the call is cancelled,
                // the OperationCanceledException falls into the general catch below and is
                // answered with 500.
                var sscOptions = await _mediator.SendAsync(idRequest, cancellationToken);
                // The business options are mapped back to the web model type before they are
                // returned, so the business types are not serialized to the client.
                var sscOptionResponse = _mappingHelper.Map<IEnumerable<BusinessUpdates.SecurityCenterInstallationOptions>, IEnumerable<SecurityCenterInstallationOptions>>(sscOptions);
                return Ok(sscOptionResponse);
            }
            catch (Exception exception)
            {
                _logger.TraceError(exception, "Failed to compute Security Center instalation options");
                // Unlike UpdateMachines, this returns an error result instead of throwing. Any
                // exception from mapping or from the mediator gets the same plain 500 message.
                return ResponseMessage(Request.CreateResponse(HttpStatusCode.InternalServerError, "Failed to compute Security Center instalation options"));
            }
        }

        #endregion

        #region Alerts

        [RedirectToHttps, PrivilegeAuthorization("Web"), Route("Web/Home/Alerts"), HttpGet]
        public IEnumerable<Alert> GetAlerts()
        {
            return _webProxy.GetWebHomeAlerts();
        }

        #endregion

        [RedirectToHttps, PrivilegeAuthorization("Web"), Route("Web/Home/Slaves/InTransition"), HttpGet]
        public bool AreSlavesInTransition()
        {
           return _webProxy.AreSlavesInTransitionOrDefault();
        }

        [RedirectToHttps, PrivilegeAuthorization("Web"), Route("Web/Home/Slaves/Servers/Transition"), HttpGet]
        public IEnumerable<SlaveTransition> GetServersTransition()
        {
           return _webProxy.GetServersTransitionOrDefault();
        }

        [RedirectToHttps, PrivilegeAuthorization("Web"), Route("Web/Home/Slaves/Workstations/Transition"), HttpGet]
        public IEnumerable<SlaveTransition> GetWorkstationsTransition()
        {
           return _webProxy.GetWorkstationsTransitionOrDefault();
        }

        /// <summary>
        /// Calls RaiseGusState for its side effect and reports OK whenever that call returns. An
        /// exception from it is not caught here.
        /// </summary>
        [RedirectToHttps, PrivilegeAuthorization("Web"), Route("Web/Home/GusState/Refresh"), HttpGet]
        public HttpStatusCode RefreshGusState()
        {
           _webProxy.RaiseGusState();

           return HttpStatusCode.OK;
        }


        /// <summary>
        /// productId is bound from the route and machineIds from the body.
        /// </summary>
        [RedirectToHttps, PrivilegeAuthorization("Web"), Route("Web/Home/ValidUpdates/{productId}"), HttpPost]
        public IHttpActionResult GetUpdateSelectionProduct([FromUri] Guid productId, [FromBody] IEnumerable<string> machineIds)
        {
            // The product id is checked first. A request with an empty Guid and an empty id list
            // therefore gets only the product-id message.
            if (productId.Equals(Guid.Empty))
            {
                return
                    ResponseMessage(Request.CreateResponse(HttpStatusCode.BadRequest,
                        "Unable to retrieve update selection product, invalid product id"));
            }

            if (machineIds.IsNullOrEmpty())
            {
                return
                    ResponseMessage(Request.CreateResponse(HttpStatusCode.BadRequest,
                        "Unable to retrieve update selection product, invalid list of machine ids"));
            }

            try
            {
                // Exceptions are matched in order. A ResponseException is handled first, so its
                // own status and errors reach the client. For example, a proxy failure carrying
                // 404 is returned as 404 with ResponseErrors. Anything else becomes 500.
                return Ok(_webProxy.GetUpdateSelectionProduct(productId, machineIds)); ;
            }
            catch (ResponseException responseException)
            {
                _logger.TraceError(responseException, "Unable to retrieve update selection product");
                return ResponseMessage(Request.CreateResponse(responseException.StatusCode, responseException.ResponseErrors));
            }
            catch (Exception exception)
            {
                _logger.TraceError(exception, "Unable to retrieve update selection product");
                return ResponseMessage(Request.CreateResponse(HttpStatusCode.InternalServerError, "Unable to retrieve update selection product."));
            }
        }

        /// <summary>
        /// No [FromBody] is given, but the collection is a complex type, so Web API binds it from
        /// the request body by default.
        /// </summary>
        [RedirectToHttps, PrivilegeAuthorization("Web"), Route("Web/Home/Slaves/UpdateSelection"), HttpPut]
        public IHttpActionResult SetSlavesUpdateSelection(IEnumerable<SlaveUpdateSelection> slavesUpdateSelection)
        {
            // A null or empty collection gets 400 with a message, and the proxy is never called.
            if (slavesUpdateSelection.IsNullOrEmpty())
            {
                return ResponseMessage(Request.CreateResponse(HttpStatusCode.BadRequest, "Unable to set machines update selection. Update selections for machines are null or empty"));
            }

            try
            {
                // Same error pattern as GetUpdateSelectionProduct: a ResponseException keeps the
                // proxy's status and errors, and other exceptions become 500. On success the body
                // is empty.
                _webProxy.SetSlavesUpdateSelection(slavesUpdateSelection);
                return Ok();
            }
            catch (ResponseException responseException)
            {
                _logger.TraceError(responseException, "Unable to set machines update selection");
                return ResponseMessage(Request.CreateResponse(responseException.StatusCode, responseException.ResponseErrors));
            }
            catch (Exception exception)
            {
                _logger.TraceError(exception, "Unable to set machines update selection");
                return ResponseMessage(Request.CreateResponse(HttpStatusCode.InternalServerError, "Unable to set machines update selection."));
            }
        }

        #region Verify System

        /// <summary>
        /// Shares its route with VerifySystem below; the HTTP verb decides which one runs. GET
        /// returns the current verification result from the proxy.
        /// </summary>
        [RedirectToHttps, PrivilegeAuthorization("Web"), Route("Web/Home/VerifySystem"), HttpGet]
        public IHttpActionResult GetSystemVerification()
        {
            try
            {
                return Ok(_webProxy.GetSystemVerificationResult()); ;
            }
            catch (Exception exception)
            {
                _logger.TraceError(exception, "Unable to retrieve System verification.");
                return ResponseMessage(Request.CreateResponse(HttpStatusCode.InternalServerError, "Unable to retrieve System verification."));
            }
        }

        /// <summary>
        /// POST asks the proxy to run verification and returns what it produces. Any exception is
        /// logged and answered with 500.
        /// </summary>
        [RedirectToHttps, PrivilegeAuthorization("Web"), Route("Web/Home/VerifySystem"), HttpPost]
        public IHttpActionResult VerifySystem()
        {
            try
            {
                return Ok(_webProxy.VerifySystem());
            }
            catch (Exception exception)
            {
                _logger.TraceError(exception, "Unable to verify System Id.");
                return ResponseMessage(Request.CreateResponse(HttpStatusCode.InternalServerError, "Unable to verify System Id."));
            }
        }

        #endregion
    }
}
