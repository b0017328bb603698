/*
 * Serves the certificate list and accepts certificate saves for local callers, but only until the
 * Gus certificate is set. Each action runs the same order of steps: a locality check, then a query
 * through IsGusCertificateSet, then the real business request sent through the mediator. The
 * mapping helper converts between the web and business certificate models in both directions.
 * Exceptions are caught inside each action, logged, and turned into status responses, so they are
 * not passed on to the framework.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;
using Lantedor.Core.Common.Utilities;
using TelroTo.Business.Model.Certificates;
using TelroTo.Common.Exceptions;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.Common.RequestHandlers;
using TelroTo.Web.Proxy;
using IsGusCertificateSetRequest = TelroTo.Business.Model.Certificates.IsGusCertificateSetRequest;
using IWebProxy = TelroTo.Web.Proxy.IWebProxy;

namespace TelroTo.WebApi.Controllers.Web
{
    /// <summary>
    /// These endpoints skip authorization and instead serve only local callers, and only while no
    /// Gus certificate is set (the state in which the certificates page is served).
    /// </summary>
    public class WebCertificateController : ApiController
    {
        private readonly ILoggerHelper _logger;
        private readonly IMappingHelper _mappingHelper;
        private readonly IWebProxy _webProxy;
        /// <summary>
        /// Every business call goes through the mediator: listing, saving and the Gus-certificate
        /// check all become request objects sent with the caller's cancellation token.
        /// </summary>
        private readonly IMediator _mediator;

        public WebCertificateController(ILogHelperFactory logHelperFactory, IMappingHelper mappingHelper, IWebProxy webProxy, IMediator mediator)
        {
            _mappingHelper = mappingHelper;
            _webProxy = webProxy;
            _mediator = mediator;
            _logger = logHelperFactory.CreateLoggerHelper(nameof(WebLoginController));
        }

        /// <summary>
        /// AllowAnonymous takes the framework's authorization out of the path. The locality and Gus
        /// checks inside the action are the only gate, and the GET and POST share one route that
        /// only the HTTP verb tells apart.
        /// </summary>
        [AllowAnonymous]
        [Route("Web/Certificates")]
        [HttpGet]
        public async Task<IHttpActionResult> GetCertificatesAsync(CancellationToken cancellationToken = new CancellationToken())
        {
            // The locality check and the Gus query sit inside the try, so a failure in either of
            // them gives a 500, not a 403.
            try
            {
                //Check if the caller is local
                if (!Request.IsLocal())
                {
                    string content = "Missing authorization. Unable to view this resource.";
                    // The response is a 403 with a plain string body, not a 401, because no
                    // credential the caller could send would change the outcome.
                    HttpResponseMessage result = Request.CreateResponse(HttpStatusCode.Forbidden, content);
                    return ResponseMessage(result);
                }

                //if gus certificate is set, don't show the certificates since changing it needs gus authentication
                var isGusCertificateSet = await IsGusCertificateSet(cancellationToken);
                // Both refusals return the same 403 text, so a caller cannot tell a remote request
                // from a set certificate.
                if (isGusCertificateSet)
                {
                    string content = "Missing authorization. Unable to view this resource.";
                    HttpResponseMessage result = Request.CreateResponse(HttpStatusCode.Forbidden, content);
                    return ResponseMessage(result);
                }


                // The request carries no filter, so the handler alone decides which certificates
                // are returned.
                var getCertificatesRequest = new GetCertificatesRequest();
                IEnumerable<Certificate> allCertificates = await _mediator.SendAsync<IEnumerable<Certificate>>(getCertificatesRequest, cancellationToken);

                // Business certificates are mapped to the web model before serialization, so the
                // web model's shape, not the business type, decides what the response exposes.
                IEnumerable<TelroTo.Web.Model.Web.Certificates.Certificate> certificates = _mappingHelper.Map<IEnumerable<Certificate>, IEnumerable<TelroTo.Web.Model.Web.Certificates.Certificate>>(allCertificates);
                return Ok(certificates);
            }
            catch (Exception ex)
            {
                // The exception goes to the log, and the caller only gets a generic 500 text.
                _logger.TraceError(ex, "Failed to load certificates");
                var result = Request.CreateResponse(HttpStatusCode.InternalServerError, "Failed to load certificates");
                return ResponseMessage(result);
            }
        }

        [AllowAnonymous]
        [Route("Web/Certificates")]
        [HttpPost]
        public async Task<IHttpActionResult> SaveCertificate([FromBody] TelroTo.Web.Model.Web.Certificates.SaveCertificateRequest saveCertificateRequest, CancellationToken cancellationToken = new CancellationToken())
        {
            // The same two gates as the GET are repeated here, so a save cannot replace
            // certificates once the Gus certificate exists.
            try
            {
                //Check if the caller is local
                if (!Request.IsLocal())
                {
                    string content = "Missing authorization. Unable to save this resource.";
                    HttpResponseMessage result = Request.CreateResponse(HttpStatusCode.Forbidden, content);
                    return ResponseMessage(result);
                }

                //if gus certificate is set, don't change it since that needs gus authentication
                var isGusCertificateSet = await IsGusCertificateSet(cancellationToken);
                if (isGusCertificateSet)
                {
                    string content = "Missing authorization. Unable to view this resource.";
                    HttpResponseMessage result = Request.CreateResponse(HttpStatusCode.Forbidden, content);
                    return ResponseMessage(result);
                }


                // The web request body is mapped to the business save request. The mediator
                // answers with VoidType, so success is simply the absence of an exception.
                var businessSaveCertificateRequest = _mappingHelper.Map<TelroTo.Web.Model.Web.Certificates.SaveCertificateRequest, Business.Model.Certificates.SaveCertificateRequest>(saveCertificateRequest);
                await _mediator.SendAsync<VoidType>(businessSaveCertificateRequest, cancellationToken);
                return Ok();
            }
            catch (ArgumentNullException argumentNullException)
            {
                // An ArgumentNullException raised by mapping or by the save handler is reported as
                // a 400. This catch has to come before the general Exception catch, which turns
                // everything else into a 500.
                _logger.TraceError(argumentNullException, "Failed to save certificate");
                var result = Request.CreateResponse(HttpStatusCode.BadRequest, "Failed to load certificates");
                return ResponseMessage(result);
            }
            catch (Exception ex)
            {
                _logger.TraceError(ex, "Failed to save certificate");
                var result = Request.CreateResponse(HttpStatusCode.InternalServerError, "Failed to load certificates");
                return ResponseMessage(result);
            }
        }

        /// <summary>
        /// Asks the business layer whether the Gus certificate exists. Both endpoints refuse to
        /// serve once it does.
        /// </summary>
        private async Task<bool> IsGusCertificateSet(CancellationToken cancellationToken)
        {
            var isGusCertificateSetRequest = new IsGusCertificateSetRequest();
            // The answer comes from whatever handler the mediator routes
            // IsGusCertificateSetRequest to; the controller keeps no cached state, so it asks
            // again on every call.
            bool isGusCertificateSet = await _mediator.SendAsync<bool>(isGusCertificateSetRequest, cancellationToken);
            return isGusCertificateSet;
        }
    }
}
