/*
 * Serves GUS settings and the GUS service user on the v5 API, plus two anonymous endpoints that
 * set the initial main or standalone password. Settings and service-user calls go straight to the
 * injected web proxy. The password endpoints instead map the API request onto a business request
 * with the mapping helper and dispatch it through the mediator, which reports problems by
 * throwing. Each action turns these outcomes into HTTP results: 400 with an error-code dictionary
 * for validation failures, 422 for repeat initialization or wrong mode, 404 for missing data, and
 * a logged 500 for anything else.
 */
using TelroTo.Business.Exceptions;
using TelroTo.Business.Model.Initialization;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.Common.RequestHandlers;
using TelroTo.Web.Model.Api;
using TelroTo.Web.Proxy;
using IWebProxy = TelroTo.Web.Proxy.IWebProxy;
using TelroTo.Web.Proxy.Exceptions;
using TelroTo.WebApi.Attributes;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Swagger.Net.Annotations;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;

namespace TelroTo.WebApi.Controllers.Api
{
    /// <summary>
    /// The version segment must be exactly v5 for any route in this controller to match.
    /// </summary>
    [RoutePrefix("api/{version:regex(^(v5)$)}")]
    public class ApiSettingController : BaseController
    {
        /// <summary>
        /// Used only by the two password-initialization actions to turn API models into business
        /// requests.
        /// </summary>
        private readonly IMappingHelper _mappingHelper;
        private readonly IWebProxy _webProxy;
        /// <summary>
        /// Dispatches the mapped business requests asynchronously for the two initialization
        /// actions.
        /// </summary>
        private readonly IMediator _mediator;

        public ApiSettingController(ILogHelperFactory logHelperFactory, IMappingHelper mappingHelper, IWebProxy webProxy, IMediator mediator) 
            : base(logHelperFactory)
        {
            _mappingHelper = mappingHelper;
            _webProxy = webProxy;
            _mediator = mediator;
        }

        /// <summary>
        /// Gets GUS settings.
        /// </summary>
        [SwaggerResponse(HttpStatusCode.OK, Type = typeof(Settings))]
        [RedirectToHttps]
        [Route("settings"), HttpGet, PrivilegeAuthorization("Api")]
        public IHttpActionResult Get()
        {
            try
            {
                // The proxy result is returned as is, with no null check, unlike the service-user
                // lookup.
                var gusSettings = _webProxy.GetSettings();

                return Ok(gusSettings);
            }
            catch (Exception e)
            {
                LogError(e, "An error occured while getting settings");

                return InternalServerError();
            }
        }

        /// <summary>
        /// Saves GUS settings.
        /// </summary>
        /// <param name="settings">Json containing settings to save.</param>
        [SwaggerResponse(HttpStatusCode.OK, Type = typeof(Settings))]
        [SwaggerResponse(HttpStatusCode.BadRequest)]
        [RedirectToHttps]
        [Route("settings"), HttpPut, PrivilegeAuthorization("Api"), TrailAudit("Save GUS Settings")]
        public IHttpActionResult Update([FromBody] JObject settings)
        {
            // Update is a read-modify-write split over three separate try blocks, so fetching,
            // merging and saving each log their own message on failure and the later steps never
            // run.
            Settings currentSettings;

            try
            {
                // The current settings are fetched first so the incoming JSON only has to carry
                // the fields being changed.
                currentSettings = _webProxy.GetSettings();
            }
            catch (Exception e)
            {
                // The raw JSON body is attached to the log entry at every failure stage.
                LogError(e, "An error occured while updating settings, unable to retrieve existing settings", settings);

                return InternalServerError();
            }

            try
            {
                // Json.NET's PopulateObject writes only the properties present in the JSON onto
                // the fetched object and leaves the rest unchanged. For example, a body holding
                // one property changes just that setting and keeps all the others as fetched. A
                // missing body leaves settings null, so the ToString call throws and lands in the
                // general catch below as a 500.
                JsonConvert.PopulateObject(settings.ToString(), currentSettings);
            }
            catch (JsonException e)
            {
                // JsonException is the base of Json.NET's reader and serialization errors, so
                // malformed JSON or a value of the wrong type for a property ends here as a 400
                // logged only as a warning.
                LogWarning(e, "Unable to update settings. Invalid JSON format.");

                return BadRequest("Invalid request.");
            }
            catch (Exception e)
            {
                // This general catch has to follow the JsonException one, because C# refuses a
                // catch clause for a derived type placed after its base type.
                LogError(e, "An error occured while updating settings, unable to apply settings", settings);

                return InternalServerError();
            }

            try
            {
                // The merged object is what gets saved, and the response carries whatever the
                // proxy returns from the save rather than the merged object.
                var updatedSettings = _webProxy.SaveSettings(currentSettings);

                return Ok(updatedSettings);
            }
            catch (ResponseException e) when (e.StatusCode == HttpStatusCode.BadRequest)
            {
                // A ResponseException with status 400 is passed on as a 400 whose errors are keyed
                // by error code. A ResponseException with any other status fails the filter and
                // falls through to the general catch as a 500.
                var responseErrors = e.ResponseErrors.ToDictionary(k => k.ErrorCode, v => v.Message);

                return BadRequest("Invalid request.", responseErrors);
            }
            catch (Exception e)
            {
                LogError(e, "An error occured while updating settings, unable to save settings", settings);

                return InternalServerError();
            }
        }

        /// <summary>
        /// Gets GUS service user.
        /// </summary>
        [SwaggerResponse(HttpStatusCode.OK, Type = typeof(ServiceUser))]
        [SwaggerResponse(HttpStatusCode.NotFound)]
        [RedirectToHttps]
        [Route("settings/serviceuser"), HttpGet, PrivilegeAuthorization("Api")]
        public IHttpActionResult GetServiceUser()
        {
            try
            {
                var serviceUser = _webProxy.GetServiceUser();

                // A null from the proxy is answered with 404 rather than an empty 200.
                if (serviceUser == null)
                {
                    return NotFound();
                }

                return Ok(serviceUser);
            }
            catch (Exception e)
            {
                LogError(e, "An error occured while getting service user");

                return InternalServerError();
            }
        }

        /// <summary>
        /// Sets (adds a new or updates existing) GUS service user.
        /// </summary>
        /// <param name="serviceUser">Service user to save.</param>
        [SwaggerResponse(HttpStatusCode.OK, Type = typeof(ServiceUser))]
        [SwaggerResponse(HttpStatusCode.BadRequest)]
        [RedirectToHttps]
        [Route("settings/serviceuser"), HttpPut, PrivilegeAuthorization("Api")]
        public IHttpActionResult SaveServiceUser([FromBody] NewServiceUser serviceUser)
        {
            try
            {
                // The same PUT both adds and replaces the service user; this action has no
                // branching of its own and leaves that choice to the proxy.
                var updatedServiceUser = _webProxy.SaveServiceUser(serviceUser);

                return Ok(updatedServiceUser);
            }
            catch (ResponseException e) when (e.StatusCode == HttpStatusCode.BadRequest)
            {
                // Validation errors from the proxy keep their codes as dictionary keys and their
                // messages as values, as in the settings update.
                var responseErrors = e.ResponseErrors.ToDictionary(k => k.ErrorCode, v => v.Message);

                return BadRequest("Invalid request.", responseErrors);
            }
            catch (Exception e)
            {
                LogError(e, "An error occured while setting service user", serviceUser);

                return InternalServerError();
            }
        }

        /// <summary>
        /// Reset GUS service user to Local System. 
        /// </summary>
        /// <remarks>
        /// This will only work in standalone mode to reset to default Local System.
        /// </remarks>
        [SwaggerResponse(HttpStatusCode.NoContent)]
        [SwaggerResponse(HttpStatusCode.NotFound)]
        [RedirectToHttps]
        [Route("settings/serviceuser"), HttpDelete, PrivilegeAuthorization("Api")]
        public IHttpActionResult DeleteServiceUser()
        {
            try
            {
                // A false result becomes 404 and a true result becomes 204 with no body.
                var result = _webProxy.DeleteServiceUser();

                if (!result)
                {
                    return NotFound();
                }

                return NoContent();
            }
            catch (ResponseException e) when (e.StatusCode == HttpStatusCode.BadRequest)
            {
                // A 400 ResponseException carries the proxy's error list the same way as in the
                // save and update actions, while other statuses end as a logged 500.
                var responseErrors = e.ResponseErrors.ToDictionary(k => k.ErrorCode, v => v.Message);

                return BadRequest("Invalid request.", responseErrors);
            }
            catch (Exception e)
            {
                LogError(e, "An error occured while removing service user");

                return InternalServerError();
            }
        }

        /// <summary>
        /// Sets Main GUS password.
        /// </summary>
        /// <remarks>
        /// Can only be called if running in standalone mode.
        /// </remarks>
        /// <exception cref="InvalidConfigToolUserException">
        ///     When the user credentials are not a valid member of the lantedor-gus user group.
        /// </exception>
        /// <exception cref="InvalidGusModeException">
        ///     When this endpoint is called but not running in standalone mode.
        /// </exception>
        [SwaggerResponse(HttpStatusCode.NoContent)]
        [SwaggerResponse(HttpStatusCode.BadRequest, Type = typeof(Errors.ApiError[]))]
        [SwaggerResponse((HttpStatusCode)422)]
        [RedirectToHttps]
        [Route("settings/initialize-main-password"), HttpPost, AllowAnonymous]
        public async Task<IHttpActionResult> InitializeMainPasswordAsync(
            [FromBody] InitializeMainPasswordRequest initializePasswordRequest,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // This action is AllowAnonymous, so it is reached without the Api privilege the other
            // actions require. Mapping and sending share one try block, so an exception from the
            // mapping helper meets the same catch clauses as one from the mediator.
            try
            {
                var request = 
                    _mappingHelper.Map<InitializeMainPasswordRequest, Business.Model.Initialization.InitializeMasterPasswordRequest>(initializePasswordRequest);

                // Success has no payload: the action only awaits completion and then answers 204.
                await _mediator.SendAsync(request, cancellationToken);

                return NoContent();
            }
            catch (AlreadyInitializedException e)
            {
                // AlreadyInitializedException and InvalidGusModeException both become 422 with the
                // exception message as the body, while the credential and policy failures below
                // become 400.
                LogWarning(e, "Cannot initialize password");

                return UnprocessableEntity(e.Message);
            }
            catch (InvalidGusModeException e)
            {
                // A wrong GUS mode is handled exactly like a repeat initialization: it is logged
                // as a warning and answered with 422.
                LogWarning(e, "Cannot initialize password");

                return UnprocessableEntity(e.Message);
            }
            catch (InvalidConfigToolUserException e)
            {
                // The user-check failure is the one cause whose exception type differs between
                // this action and InitializePasswordAsync.
                LogWarning(e, "Invalid password initialization");

                // Error codes in the 400 body are fixed per cause, as 017's InitializeMainPasswordErrorCode
                // names them: 1 invalid user, 2 recently used password, 3 invalid characters, 4 too short.
                // InitializePasswordAsync uses the same numbering.
                return BadRequest("Invalid password initialization", new Dictionary<int, string>
                {
                    {(int)InitializeMainPasswordErrorCode.InvalidConfigToolUser, e.Message}
                });
            }
            catch (PasswordPolicyException e)
                when (e.PolicyViolations == PasswordPolicies.ConfirmationDoesNotMatch)
            {
                // The three PasswordPolicyException clauses are chosen by exception filters that
                // compare PolicyViolations for equality. A value equal to none of the three skips
                // them all and ends in the general catch as a 500.
                LogWarning(e, "Invalid password initialization");

                return BadRequest("Invalid password initialization", new Dictionary<int, string>
                {
                    {(int)InitializeMainPasswordErrorCode.PasswordPolicyErrorUseDifferentPassword, e.Message}
                });
            }
            catch (PasswordPolicyException e)
                when (e.PolicyViolations == PasswordPolicies.InvalidPasswordStrenght)
            {
                // An InvalidPasswordStrenght violation is reported under the UseValidCharacters
                // code.
                LogWarning(e, "Invalid password initialization");

                return BadRequest("Invalid password initialization", new Dictionary<int, string>
                {
                    {(int)InitializeMainPasswordErrorCode.PasswordPolicyErrorUseValidCharacters, e.Message}
                });                
            }
            catch (PasswordPolicyException e)
                when (e.PolicyViolations == PasswordPolicies.FailedPasswordManagerValidationPolicy)
            {
                // A failed password-manager validation is reported under the MinimumLength code.
                LogWarning(e, "Invalid password initialization");

                return BadRequest("Invalid password initialization", new Dictionary<int, string>
                {
                    {(int)InitializeMainPasswordErrorCode.PasswordPolicyErrorMinimumLength, e.Message}
                });
            }
            catch (Exception e)
            {
                // Anything not matched above, including a ResponseException or an unmatched
                // violation value, is logged as an error and answered with an empty 500.
                LogError(e, "An error occured while initializing Main GUS password");

                return InternalServerError();
            }
        }

        /// <summary>
        /// Sets GUS standalone password when initializing a standalone Lantedor Update Service. 
        /// </summary>
        /// <remarks>
        /// Can only be called if running in standalone mode. 
        /// Note that the password policies can also be overriden on the settings.
        /// </remarks>
        /// <exception cref="InvalidWindowsUserException">
        ///     When the user password combination is valid but the user is not a windows administrator.
        /// </exception>
        /// <exception cref="InvalidGusModeException">
        ///     When this endpoint is called but not running in standalone mode.
        /// </exception>
        [SwaggerResponse(HttpStatusCode.NoContent)]
        [SwaggerResponse(HttpStatusCode.BadRequest, Type = typeof(Errors.ApiError[]))]
        [SwaggerResponse((HttpStatusCode)422)]
        [RedirectToHttps]
        [Route("settings/initialize-password"), HttpPost, AllowAnonymous]
        public async Task<IHttpActionResult> InitializePasswordAsync(
            [FromBody] InitializeGusPasswordRequest initializeGusPasswordRequest,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // Follows InitializeMainPasswordAsync step for step, but maps to
            // InitializeStandalonePasswordRequest and reports errors with
            // InitializeGusPasswordErrorCode values.
            try
            {
                var request = 
                    _mappingHelper.Map<InitializeGusPasswordRequest, InitializeStandalonePasswordRequest>(initializeGusPasswordRequest);

                // Web API binds the cancellation token parameter to the incoming request, and the
                // token is handed on to the mediator.
                await _mediator.SendAsync(request, cancellationToken);

                return NoContent();
            }
            catch (AlreadyInitializedException e)
            {
                // Both 422 causes return the exception message as the response body.
                LogWarning(e, "Cannot initialize password");

                return UnprocessableEntity(e.Message);
            }
            catch (InvalidGusModeException e)
            {
                LogWarning(e, "Cannot initialize password");

                return UnprocessableEntity(e.Message);
            }
            catch (InvalidWindowsUserException e)
            {
                // The 400 carries a single-entry dictionary keyed by the InvalidWindowsUser code,
                // with the exception message as its value.
                LogWarning(e, "Invalid password initialization");

                return BadRequest("Invalid password initialization", new Dictionary<int, string>
                {
                    {(int)InitializeGusPasswordErrorCode.InvalidWindowsUser, e.Message}
                });
            }
            catch (PasswordPolicyException e)
                when (e.PolicyViolations == PasswordPolicies.ConfirmationDoesNotMatch)
            {
                // The policy clauses use the same filters and order as in the main-password action
                // and differ only in the enum the codes come from.
                LogWarning(e, "Invalid password initialization");

                return BadRequest("Invalid password initialization", new Dictionary<int, string>
                {
                    {(int)InitializeGusPasswordErrorCode.PasswordPolicyErrorUseDifferentPassword, e.Message}
                });
            }
            catch (PasswordPolicyException e)
                when (e.PolicyViolations == PasswordPolicies.InvalidPasswordStrenght)
            {
                LogWarning(e, "Invalid password initialization");

                return BadRequest("Invalid password initialization", new Dictionary<int, string>
                {
                    {(int)InitializeGusPasswordErrorCode.PasswordPolicyErrorUseValidCharacters, e.Message}
                });
            }
            catch (PasswordPolicyException e)
                when (e.PolicyViolations == PasswordPolicies.FailedPasswordManagerValidationPolicy)
            {
                LogWarning(e, "Invalid password initialization");

                return BadRequest("Invalid password initialization", new Dictionary<int, string>
                {
                    {(int)InitializeGusPasswordErrorCode.PasswordPolicyErrorMinimumLength, e.Message}
                });
            }
            catch (Exception e)
            {
                // As in the other actions, the client receives no detail of the failure.
                LogError(e, "An error occured while initializing GUS password");

                return InternalServerError();
            }
        }
    }
}
