/*
 * Exposes the anonymous endpoints used before any login exists: one reads initialization state
 * through the web proxy, and four set up the first password or enrollment for the master or
 * standalone setup. Each POST action maps its web request model to the business model of the same
 * name and sends it through the mediator. It then turns the outcome into a list of messages: empty
 * on success, one resource string on failure. Known business exceptions are logged as warnings and
 * get a specific message. Any other exception from the mediator is logged as an error and gets a
 * generic message, so these actions answer with a message list rather than an error status.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;
using TelroTo.Business.Exceptions;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.Common.RequestHandlers;
using TelroTo.Common.Resources;
using TelroTo.WebApi.Attributes;
using TelroTo.Web.Model.Web.Initialization;
using TelroTo.Web.Proxy;


namespace TelroTo.WebApi.Controllers.Web
{
    /// <summary>
    /// This controller handles all requests regarding the initialization of GUS WEB.
    /// </summary>
    /// <remarks>GUS service must be running to have access to these APIs.</remarks>
    public class WebLoginController : ApiController
    {
        /// <summary>
        /// Created in the constructor from the factory under this class's name and used only to
        /// record why an initialization request failed.
        /// </summary>
        private readonly ILoggerHelper _logger;
        private readonly IMappingHelper _mappingHelper;
        private readonly IWebProxy _webProxy;
        private readonly IMediator _mediator;

        /// <summary>
        /// All four dependencies are injected; the logger is the only one built here rather than
        /// stored as given.
        /// </summary>
        public WebLoginController(ILogHelperFactory logHelperFactory,
                                  IMappingHelper mappingHelper,
                                  IWebProxy webProxy,
                                  IMediator mediator)
        {
            _mappingHelper = mappingHelper;
            _webProxy = webProxy;
            _mediator = mediator;

            _logger = logHelperFactory.CreateLoggerHelper(nameof(WebLoginController));
        }

        #region GET requests

        [RedirectToHttps]
        [AllowAnonymous]
        [Route("Web/Login/GusInitialization")]
        [HttpGet]
        public GusInitialization GetGusInitialization()
        {
            // The proxy result is returned unchanged, and AllowAnonymous means no signed-in user
            // is needed to read it.
            return _webProxy.GetGusInitialization();
        }

        #endregion


        #region POST requests

        [RedirectToHttps]
        [AllowAnonymous]
        [Route("Web/Login/Master/InitializePassword")]
        [HttpPost]
        public async Task<IEnumerable<string>> InitializeMasterPasswordAsync(
            [FromBody] InitializeMasterPasswordRequest initializeMasterPasswordRequest,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // Mapping runs outside the try block, so a failure here is not turned into a message
            // and propagates to the framework instead.
            var initialMasterPasswordRequest = _mappingHelper.Map<InitializeMasterPasswordRequest,
                                                    Business.Model.Initialization.InitializeMasterPasswordRequest>(initializeMasterPasswordRequest);
            try
            {
                // The mediator dispatches to whatever handler is registered for the business
                // request; finishing without an exception is the only success signal.
                await _mediator.SendAsync(initialMasterPasswordRequest, cancellationToken);

                // An empty list means success, so callers tell success from failure by whether any
                // message came back.
                return Enumerable.Empty<string>();
            }
            catch (AlreadyInitializedException ex)
            {
                // The already-initialized and wrong-mode cases log the same warning text; only the
                // returned resource string tells them apart.
                _logger.TraceWarning(ex, @"Cannot initialize password");

                return new[]{ CommonResources.STE_MESSAGE_FAILED_TO_INITIALIZE_GUS_PASSWORD_ALREADY_SET };
            }
            catch (InvalidGusModeException ex)
            {
                _logger.TraceWarning(ex, @"Cannot initialize password");

                return new[] { CommonResources.STE_MESSAGE_FAILED_TO_INITIALIZE_GUS_PASSWORD_INVALID_GUS_MODE };
            }
            catch (ScDirectoryUnreachableException ex)
            {
                _logger.TraceWarning(ex, @"Failed to communicate with Directory.");

                // An unreachable Directory is reported to the client with the same message as a
                // failed credentials validation.
                return new[] { CommonResources.STE_CONFIG_TOOL_CREDENTIALS_VALIDATION_FAILED };
            }
            catch (InvalidConfigToolUserException ex)
            {
                _logger.TraceWarning(ex, @"Invalid password initialization");

                return new[] { CommonResources.STE_MESSAGE_INVALID_CONFIG_TOOL_USER };
            }
            catch (PasswordPolicyException ex) when (ex.PolicyViolations == PasswordPolicies.InvalidNewPassword)
            {
                // The three filtered catches compare PolicyViolations by equality, so each matches
                // one exact value. For example, LengthInsufficient yields the minimum-length
                // message, while any other value skips all three and lands in the general catch
                // below.
                _logger.TraceWarning(ex, @"Invalid password initialization");
                return new[] { CommonResources.STE_MESSAGE_GUS_PASSWORD_POLICY_USE_DIFFERENT_PASSWORD };
            }
            catch (PasswordPolicyException ex) when (ex.PolicyViolations == PasswordPolicies.RequireDigitOrSpecialCharacter)
            {
                _logger.TraceWarning(ex, @"Invalid password initialization");
                return new[] { CommonResources.STE_MESSAGE_GUS_PASSWORD_POLICY_VALID_CHARACTERS };
            }
            catch (PasswordPolicyException ex) when (ex.PolicyViolations == PasswordPolicies.LengthInsufficient)
            {
                _logger.TraceWarning(ex, @"Invalid password initialization");
                return new[] { CommonResources.STE_MESSAGE_GUS_PASSWORD_POLICY_MINIMUM_LENGTH };
            }
            catch (Exception ex)
            {
                // Catches everything the earlier clauses did not, including an
                // OperationCanceledException from a cancelled token and a PasswordPolicyException
                // with an unlisted violation; both are logged as errors and answered with the
                // generic password failure message.
                _logger.TraceError(ex, @"An error occured while initializing GUS password.");

                return new[]{ CommonResources.STE_MESSAGE_FAILED_TO_INITIALIZE_PASSWORD };
            }
        }

        [RedirectToHttps]
        [AllowAnonymous]
        [Route("Web/Login/Master/InitializeEnrollment")]
        [HttpPost]
        public async Task<IEnumerable<string>> InitializeMasterEnrollmentAsync(
            [FromBody] InitializeMasterEnrollmentRequest initializeMasterEnrollmentRequest,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // Same map-then-send flow as the master password action, but there are no
            // PasswordPolicyException clauses here, so such an exception would fall to the general
            // catch.
            var initializeMasterEnrollmentBusinessRequest = _mappingHelper.Map<InitializeMasterEnrollmentRequest,
                Business.Model.Initialization.InitializeMasterEnrollmentRequest>(initializeMasterEnrollmentRequest);
            try
            {
                await _mediator.SendAsync(initializeMasterEnrollmentBusinessRequest, cancellationToken);

                return Enumerable.Empty<string>();
            }
            catch (AlreadyInitializedException ex)
            {
                _logger.TraceWarning(ex, @"Cannot initialize master enrollment");

                // An already-initialized state reuses the password-already-set message from the
                // password actions.
                return new[] { CommonResources.STE_MESSAGE_FAILED_TO_INITIALIZE_GUS_PASSWORD_ALREADY_SET };
            }
            catch (InvalidGusModeException ex)
            {
                _logger.TraceWarning(ex, @"Cannot initialize master enrollment");

                return new[] { CommonResources.STE_MESSAGE_FAILED_TO_INITIALIZE_GUS_PASSWORD_INVALID_GUS_MODE };
            }
            catch (InvalidConfigToolUserException ex)
            {
                // Unlike the master password action, there is no clause for an unreachable
                // Directory; that exception would reach the general catch and yield the generic
                // enrollment message.
                _logger.TraceWarning(ex, @"Invalid master enrollment initialization");

                return new[] { CommonResources.STE_MESSAGE_INVALID_CONFIG_TOOL_USER };
            }
            catch (Exception ex)
            {
                _logger.TraceError(ex, @"An error occured while initializing master enrollment.");

                // Enrollment failures use the enrollment resource string, not the password one
                // returned by the password actions.
                return new[]{ CommonResources.STE_MESSAGE_FAILED_TO_INITIALIZE_ENROLLMENT };
            }
        }

        [RedirectToHttps]
        [AllowAnonymous]
        [Route("Web/Login/Standalone/InitializePassword")]
        [HttpPost]
        public async Task<IEnumerable<string>> InitializeStandalonePasswordAsync(
            [FromBody] InitializeStandalonePasswordRequest initializeStandalonePasswordRequest,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // Standalone variant of the password flow. The same three policy cases are mapped, but
            // the user check is reported through InvalidWindowsUserException instead of
            // InvalidConfigToolUserException, and Directory errors are not singled out.
            var initializeStandalonePasswordBusinessRequest = _mappingHelper.Map<InitializeStandalonePasswordRequest,
                                                        Business.Model.Initialization.InitializeStandalonePasswordRequest>(initializeStandalonePasswordRequest);
            try
            {
                await _mediator.SendAsync(initializeStandalonePasswordBusinessRequest, cancellationToken);

                return Enumerable.Empty<string>();
            }
            catch (AlreadyInitializedException ex)
            {
                _logger.TraceWarning(ex, @"Cannot initialize password");

                return new[] { CommonResources.STE_MESSAGE_FAILED_TO_INITIALIZE_GUS_PASSWORD_ALREADY_SET };
            }
            catch (InvalidGusModeException ex)
            {
                _logger.TraceWarning(ex, @"Cannot initialize password");

                return new[] { CommonResources.STE_MESSAGE_FAILED_TO_INITIALIZE_GUS_PASSWORD_INVALID_GUS_MODE };
            }
            catch (InvalidWindowsUserException ex)
            {
                _logger.TraceWarning(ex, @"Invalid password initialization");

                return new[] { CommonResources.STE_MESSAGE_INVALID_WINDOWS_USER };
            }
            catch (PasswordPolicyException ex) when (ex.PolicyViolations == PasswordPolicies.InvalidNewPassword)
            {
                _logger.TraceWarning(ex, @"Invalid password initialization");
                return new[] { CommonResources.STE_MESSAGE_GUS_PASSWORD_POLICY_USE_DIFFERENT_PASSWORD };
            }
            catch (PasswordPolicyException ex) when (ex.PolicyViolations == PasswordPolicies.RequireDigitOrSpecialCharacter)
            {
                _logger.TraceWarning(ex, @"Invalid password initialization");
                return new[] { CommonResources.STE_MESSAGE_GUS_PASSWORD_POLICY_VALID_CHARACTERS };
            }
            catch (PasswordPolicyException ex) when (ex.PolicyViolations == PasswordPolicies.LengthInsufficient)
            {
                _logger.TraceWarning(ex, @"Invalid password initialization");
                return new[] { CommonResources.STE_MESSAGE_GUS_PASSWORD_POLICY_MINIMUM_LENGTH };
            }
            catch (Exception ex)
            {
                _logger.TraceError(ex, @"An error occured while initializing GUS password.");

                return new[]{ CommonResources.STE_MESSAGE_FAILED_TO_INITIALIZE_PASSWORD };
            }
        }

        [RedirectToHttps]
        [AllowAnonymous]
        [Route("Web/Login/Standalone/InitializeEnrollment")]
        [HttpPost]
        public async Task<IEnumerable<string>> InitializeStandaloneEnrollmentAsync(
            [FromBody] InitializeStandaloneEnrollmentRequest initializeStandaloneEnrollmentRequest,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // Mirrors the master enrollment action, swapping the config-tool user check for the
            // Windows user check.
            var initializeMasterEnrollmentBusinessRequest = _mappingHelper.Map<InitializeStandaloneEnrollmentRequest,
                                Business.Model.Initialization.InitializeStandaloneEnrollmentRequest>(initializeStandaloneEnrollmentRequest);
            try
            {
                await _mediator.SendAsync(initializeMasterEnrollmentBusinessRequest, cancellationToken);

                return Enumerable.Empty<string>();
            }
            catch (AlreadyInitializedException ex)
            {
                _logger.TraceWarning(ex, @"Cannot initialize standalone enrollment");

                return new[] { CommonResources.STE_MESSAGE_FAILED_TO_INITIALIZE_GUS_PASSWORD_ALREADY_SET };
            }
            catch (InvalidGusModeException ex)
            {
                _logger.TraceWarning(ex, @"Cannot initialize standalone enrollment");

                return new[] { CommonResources.STE_MESSAGE_FAILED_TO_INITIALIZE_GUS_PASSWORD_INVALID_GUS_MODE };
            }
            catch (InvalidWindowsUserException ex)
            {
                _logger.TraceWarning(ex, @"Invalid standalone enrollment initialization");

                return new[] { CommonResources.STE_MESSAGE_INVALID_WINDOWS_USER };
            }
            catch (Exception ex)
            {
                // Any other failure, cancellation included, is logged as an error and answered
                // with the generic enrollment message.
                _logger.TraceError(ex, @"An error occured while initializing standalone enrollment.");

                return new[]{ CommonResources.STE_MESSAGE_FAILED_TO_INITIALIZE_ENROLLMENT };
            }
        }
        #endregion 
    }
}
