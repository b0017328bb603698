/*
 * Handles setting endpoints for installation and GUS password management. Password initialization
 * maps the request to an InitializeMasterPasswordRequest and sends it through the mediator. Each
 * known failure becomes a 400 whose body is a one-element array holding a resource message.
 * Password changes go through the web proxy, which returns error strings. The other actions return
 * constant flags, forward installation completion to the proxy, or pass the request URI to the
 * proxy to get master endpoints.
 */
using System;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Web.Http;
using System.Web.Http.Description;
using TelroTo.Business.Exceptions;
using TelroTo.Business.Model.Initialization;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.Common.RequestHandlers;
using TelroTo.Common.Resources;
using TelroTo.Web.Model.Api.V1.Settings.Password;
using TelroTo.Web.Model.Api.V1.SecurityCenterAddons.Installer;
using TelroTo.Web.Proxy;
using IWebProxy = TelroTo.Web.Proxy.IWebProxy;
using TelroTo.WebApi.Attributes;
using ChangePassword = TelroTo.Web.Model.Api.V1.Settings.Password.ChangePassword;
using InitializePasswordRequest = TelroTo.Web.Model.Api.V1.Settings.Password.InitializePasswordRequest;
using MasterGusEndpoints = TelroTo.Web.Model.Api.V1.SecurityCenter.Client.MasterGusEndpoints;

namespace TelroTo.WebApi.Controllers.Api.V1
{
    [ApiExplorerSettings(IgnoreApi = true)]
    public class ApiSettingV1Controller : ApiController
    {
        private readonly ILoggerHelper _logger;
        private readonly IMappingHelper _mappingHelper;
        private readonly IWebProxy _webProxy;
        private readonly IMediator _mediator;

        public ApiSettingV1Controller(ILogHelperFactory logHelperFactory, IMappingHelper mappingHelper,
            IWebProxy webProxy, IMediator mediator)
        {
            _mappingHelper = mappingHelper;
            _webProxy = webProxy;
            _mediator = mediator;
            _logger = logHelperFactory.CreateLoggerHelper(nameof(ApiSettingV1Controller));
        }

        [SoftwareInstallationAuthorization]
        [RedirectToHttps]
        [Route("api/v1/setting/DisplayBackgroundCheck")]
        [HttpGet]
        public bool DisplayBackgroundCheck()
        {
            // Returns a constant true, so the answer depends only on passing
            // SoftwareInstallationAuthorization and the HTTPS redirect.
            return true;
        }

        [SoftwareInstallationAuthorization]
        [RedirectToHttps]
        [Route("api/v1/settings/DisplaySecurityCenterGusIntegration")]
        [HttpGet]
        public bool IsScGusIntegrationEnabled()
        {
            // Also returns a constant true. It never consults the proxy's
            // IsScGusIntegrationDisabled, which the security-center controller checks.
            return true;
        }

        [RedirectToHttps]
        [SoftwareInstallationAuthorization]
        [Route("api/v1/Settings/SoftwareInstallationComleted")]
        [HttpPost]
        public void SoftwareInstallationCompleted(SoftwareInstallationArguments installationArguments)
        {
            // The parameter has no [FromBody], but Web API binds complex types from the body by
            // default.
            _webProxy.SoftwareInstallationCompleted(installationArguments);
        }

        [RedirectToHttps]
        [AllowAnonymous]
        [Route("api/v1/settings/InitializePassword")]
        [HttpPost]
        public async Task<IHttpActionResult> InitializePasswordAsync([FromBody] InitializePasswordRequest initializePasswordRequest)
        {
            // Mapping runs before the try block. If mapping throws, it is not turned into one of
            // the 400 messages below and escapes the action.
            var initMasterPasswordRequest = _mappingHelper.Map<InitializePasswordRequest, InitializeMasterPasswordRequest>(initializePasswordRequest);

            try
            {
                // The mediator handler does the actual initialization. Its typed exceptions choose
                // the catch branch below.
                await _mediator.SendAsync(initMasterPasswordRequest);

                // Success is 200 with an empty string body.
                return Content(HttpStatusCode.OK, string.Empty);
            }
            catch (AlreadyInitializedException ex)
            {
                _logger.TraceWarning(ex, "Cannot initialize password");

                // Every refusal returns a one-element string array, so the body has the same shape
                // in all catch branches.
                return Content(HttpStatusCode.BadRequest, new[] { CommonResources.STE_MESSAGE_FAILED_TO_INITIALIZE_GUS_PASSWORD_ALREADY_SET });
            }
            catch (InvalidGusModeException ex)
            {
                _logger.TraceWarning(ex, "Cannot initialize password");

                return Content(HttpStatusCode.BadRequest, new[] { CommonResources.STE_MESSAGE_FAILED_TO_INITIALIZE_GUS_PASSWORD_INVALID_GUS_MODE });
            }
            catch (InvalidConfigToolUserException ex)
            {
                _logger.TraceWarning(ex, "Invalid password initialization");

                return Content(HttpStatusCode.BadRequest, new[] { CommonResources.STE_MESSAGE_INVALID_CONFIG_TOOL_USER });
            }
            catch (PasswordPolicyException ex) when (ex.PolicyViolations == PasswordPolicies.ReuseForbidden)
            {
                _logger.TraceWarning(ex, "Invalid password initialization");

                return Content(HttpStatusCode.BadRequest, new[] { CommonResources.STE_MESSAGE_GUS_PASSWORD_POLICY_USE_DIFFERENT_PASSWORD });
            }
            catch (PasswordPolicyException ex) when (ex.PolicyViolations == PasswordPolicies.NonPrintableAscii)
            {
                _logger.TraceWarning(ex, "Invalid password initialization");

                return Content(HttpStatusCode.BadRequest, new[] { CommonResources.STE_MESSAGE_GUS_PASSWORD_POLICY_VALID_CHARACTERS });
            }
            catch (PasswordPolicyException ex) when (ex.PolicyViolations == PasswordPolicies.MinimumLengthViolation)
            {
                _logger.TraceWarning(ex, "Invalid password initialization");

                return Content(HttpStatusCode.BadRequest, new[] { CommonResources.STE_MESSAGE_GUS_PASSWORD_POLICY_MINIMUM_LENGTH });
            }
            catch (Exception ex)
            {
                // Any other failure is logged as an error, but the caller still gets 400 rather
                // than 500, with a generic initialization message.
                _logger.TraceError(ex, "An error occured while initializing GUS password.");

                return Content(HttpStatusCode.BadRequest, new[] { CommonResources.STE_MESSAGE_FAILED_TO_INITIALIZE_PASSWORD });
            }
        }

        [RedirectToHttps]
        [PrivilegeAuthorization("Api")]
        [Route("api/v1/settings/ChangePassword")]
        [HttpPost]
        public IHttpActionResult ChangePassword([FromBody] ChangePassword changePassword)
        {
            // ToList reads the proxy's error sequence once, so Any and Join below work on the same
            // items.
            var errors = _webProxy.ChangeGusPassword(changePassword).ToList();

            if(errors.Any())
            {
                // Errors are joined with ';' into one string rather than returned as an array. For
                // example, ["a", "b"] gives "a;b".
                return Content(HttpStatusCode.BadRequest, string.Join(";", errors));
            }

            return Content(HttpStatusCode.OK, string.Empty);
        }

        [RedirectToHttps]
        [AllowAnonymous]
        [Route("api/v1/settings/MasterEndpoints")]
        [HttpGet]
        public MasterGusEndpoints GetMasterGusEndpoints()
        {
            // The proxy receives the incoming request URI along with the call.
            return _webProxy.GetMasterGusEndpoints(Request.RequestUri);
        }
    }
}
