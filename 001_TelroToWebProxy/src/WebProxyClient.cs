/*
 * Adapts web and API calls to an IUpdateServiceBehavior. Most public methods map the incoming web
 * model to a business model through IMappingHelper, call the behavior, and map the result back.
 * Business exceptions are turned into a ResponseException with an HTTP status, or into user-facing
 * resource messages, so callers see web-level errors. The constructor subscribes to two behavior
 * events, and the handlers answer by building a cached product and update view and pushing it back
 * through the behavior's SendLegacy methods. Private helpers shape slave data for the home,
 * enrollment and CSV views, and share IsServer, the version comparison and friendly release names.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Claims;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;
using CsvHelper;
using TelroTo.Business.Authentication.Exceptions;
using TelroTo.Business.Comparers;
using TelroTo.Business.Exceptions;
using TelroTo.Business.Model.Products;
using TelroTo.Business.Model.Updates;
using TelroTo.Common.Constants;
using TelroTo.Common.Csv;
using TelroTo.Common.Exceptions;
using TelroTo.Common.Extensions;
using TelroTo.Common.Helpers;
using TelroTo.Common.Resources;
using TelroTo.Core;
using TelroTo.Web.Model.Api.V1.Diagnostics;
using TelroTo.Web.Model.Api.V1.Proxy;
using TelroTo.Web.Model.Api.V1.SecurityCenter.Client;
using TelroTo.Web.Model.Api.V1.SecurityCenter.Installer;
using TelroTo.Web.Model.Api.V1.SecurityCenterAddons.Installer;
using TelroTo.Web.Model.Api.V1.Settings.Password;
using TelroTo.Web.Model.Api.V1.Slaves.Enrollments;
using TelroTo.Web.Model.Api.V1.Slaves.Recruitments;
using TelroTo.Web.Model.Api.V1.Slaves.States;
using TelroTo.Web.Model.Api.V2.Notifications;
using TelroTo.Web.Model.Api.V2.Queries;
using TelroTo.Web.Model.Web.Alerts;
using TelroTo.Web.Model.Web.Authentication;
using TelroTo.Web.Model.Web.Initialization;
using TelroTo.Web.Model.Web.Products;
using TelroTo.Web.Model.Web.Recruitments;
using TelroTo.Web.Model.Web.Settings;
using TelroTo.Web.Model.Web.Slaves;
using TelroTo.Web.Model.Web.Updates;
using TelroTo.Web.Proxy.Comparers;
using TelroTo.Web.Proxy.Exceptions;
using Error = TelroTo.Web.Proxy.Exceptions.Error;
using DomainUserCredentials = TelroTo.Web.Model.Web.Settings.DomainUserCredentials;
using GusState = TelroTo.Web.Model.Api.V1.Slaves.States.GusState;
using RecruitmentRequest = TelroTo.Web.Model.Web.Recruitments.RecruitmentRequest;
using RecruitmentResultTypes = TelroTo.Web.Model.Web.Recruitments.RecruitmentResultTypes;
using SlaveEnrollmentState = TelroTo.Web.Model.Api.V1.Slaves.Enrollments.SlaveEnrollmentState;
using ValidationException = TelroTo.Common.Exceptions.ValidationException;

namespace TelroTo.Web.Proxy
{
    public class WebProxyClient : IWebProxy
    {
        /// <summary>
        /// Behavior calls, events and state all go through this dependency. The client keeps no
        /// cache of its own and queries the behavior again on each call.
        /// </summary>
        private readonly IUpdateServiceBehavior _updateServiceBehavior;
        /// <summary>
        /// Used for every model conversion, including plain enums and Guid lists. SaveSettings also
        /// maps onto an existing destination object instead of creating a new one.
        /// </summary>
        private readonly IMappingHelper _mappingHelper;

        /// <summary>
        /// Product ids for which GetUpdateSelectionProduct asks the behavior for valid updates; any
        /// other id gets an empty update list. It holds one entry, ProductIds.SecurityCenter.
        /// </summary>
        private readonly IReadOnlyCollection<System.Guid> _whitelistedProductIdsForUpdateSelection = new List<System.Guid>
        {
            ProductIds.SecurityCenter
        };

        /// <summary>
        /// Both dependencies are stored before the event subscriptions. A handler can run as soon
        /// as the behavior raises either event, and both handlers use the mapper and the behavior.
        /// </summary>
        public WebProxyClient(IUpdateServiceBehavior updateServiceBehavior, IMappingHelper mappingHelper)
        {
            _updateServiceBehavior = updateServiceBehavior;
            _mappingHelper = mappingHelper;
            // With these subscriptions the behavior becomes the caller. When it raises either
            // event, the handler builds the product view here and pushes it back through
            // SendLegacyProductsAndUpdates or SendLegacyProducts; nothing is returned through the
            // event arguments.
            _updateServiceBehavior.GetLocalProductsAndUpdates += OnGetLocalProductsAndUpdates;
            _updateServiceBehavior.SendProducts += OnSendProducts;
        }

        /// <summary>
        /// Builds the full cached product view, narrows it to update-tool entries, then maps it to
        /// the business model and sends it back to the behavior.
        /// </summary>
        private void OnGetLocalProductsAndUpdates(object sender, EventArgs eventArgs)
        {
            //legacy code
            var productsAndUpdates = GetCachedProductsAndUpdates();
            // RemoveAll keeps only entries whose ProductType is UpdateTool, so the list sent back
            // never carries other products. If there are none, the empty list is still mapped and
            // sent.
            productsAndUpdates.LocalProductsAndUpdates.RemoveAll(x => x.ProductType != GpackItemType.UpdateTool);
            // Only the first remaining update-tool entry gets the suffix. Any further entries keep
            // the friendly name set by GetCachedProductsAndUpdates.
            var gus = productsAndUpdates.LocalProductsAndUpdates.FirstOrDefault(x => x.ProductType == GpackItemType.UpdateTool);
            if (gus != null)
            {
                // The friendly name becomes a leading " - " followed by the resource text,
                // replacing the release name computed earlier.
                gus.FriendlyVersionName = $" - {CommonResources.STE_MAIN_GUS_REQUIRES_UPDATE}";
            }

            var productsAndUpdatesBusiness = _mappingHelper.Map<LocalProductsAndUpdatesResults, Business.Model.ProductModels.LocalProductsAndUpdatesResults>(productsAndUpdates);
            _updateServiceBehavior.SendLegacyProductsAndUpdates(productsAndUpdatesBusiness);
        }

        /// <summary>
        /// Uses the same cached view as OnGetLocalProductsAndUpdates but unfiltered: every
        /// updatable product, with its matching cached updates, is mapped and sent through
        /// SendLegacyProducts.
        /// </summary>
        private void OnSendProducts(object sender, EventArgs eventArgs)
        {
            //legacy code
            var productsAndUpdates = GetCachedProductsAndUpdates();
            var productsAndUpdatesBusiness = _mappingHelper.Map<LocalProductsAndUpdatesResults, Business.Model.ProductModels.LocalProductsAndUpdatesResults>(productsAndUpdates);
            _updateServiceBehavior.SendLegacyProducts(productsAndUpdatesBusiness);
        }

        /// <summary>
        /// Returns the behavior's task without awaiting it, so any fault surfaces to whoever awaits
        /// the result.
        /// </summary>
        public Task<bool> AutoOnlineCheck()
        {
            return _updateServiceBehavior.AutoOnlineCheck();
        }

        public int GetFirstCheckWaitTime()
        {
            return _updateServiceBehavior.FirstCheckWaitTime;
        }

        public void AutoEnroll()
        {
            _updateServiceBehavior.AutoEnroll();
        }

        public int GetFirstEnrollWaitTime()
        {
            return _updateServiceBehavior.FirstEnrollWaitTime;
        }

        public void SaveGusCertificateThumbprint(string thumbprint)
        {
            _updateServiceBehavior.SaveGusCertificateThumbprint(thumbprint);
        }

        public string GetGusCertificateThumbprint()
        {
            return _updateServiceBehavior.GetGusCertificateThumbprint();
        }

        public string GetDownloadFolder()
        {
            return _updateServiceBehavior.GetDownloadFolder();
        }

        /// <summary>
        /// Reads the same UseMainAsProxy flag as UseMainGusAsProxy.
        /// </summary>
        public bool UseMainAsProxy()
        {
            return _updateServiceBehavior.GetMasterGusParameters().UseMainAsProxy;
        }

        /// <summary>
        /// Null when the behavior has no active proxy; otherwise whatever TryGetUri yields for it.
        /// </summary>
        public Uri GetActiveProxyUri()
        {
            return _updateServiceBehavior.GetActiveProxy()?.TryGetUri();
        }

        /// <summary>
        /// Yields one identifier per peer configuration, in the behavior's order. The projection is
        /// deferred: the list is fetched now but only read when the caller enumerates.
        /// </summary>
        public IEnumerable<string> GetProxyHostNames()
        {
            return _updateServiceBehavior.GetPeerConfigurations().Select(x => x.Identifier);
        }

        public int GetMaxRequestForwards()
        {
            return _updateServiceBehavior.GetMasterGusParameters().MaxRequestForwards;
        }

        /// <summary>
        /// The API request is mapped to the core request type before authenticating; the resulting
        /// ClaimsIdentity comes straight from the behavior.
        /// </summary>
        public ClaimsIdentity Authenticate(ClientCertificateAuthenticationRequest request)
        {
            var businessRequest = _mappingHelper.Map<ClientCertificateAuthenticationRequest, Core.Models.ClientCertificateAuthenticationRequest>(request);
            return _updateServiceBehavior.Authenticate(businessRequest);
        }

        public ClaimsIdentity Authenticate(string userName, string password)
        {
            return _updateServiceBehavior.Authenticate(userName, password);
        }

        /// <summary>
        /// Token-based login. Only ScGusIntegrationDisabledException is translated, into an
        /// AuthenticationException carrying the ScGusIntegrationDisabled error code so the web
        /// layer can report that case on its own. Any other exception propagates unchanged.
        /// </summary>
        public ClaimsIdentity Authenticate(string securityCenterWebToken)
        {
            try
            {
                return _updateServiceBehavior.Authenticate(securityCenterWebToken);
            }
            catch (ScGusIntegrationDisabledException)
            {
                throw new Authentication.Exceptions.AuthenticationException
                {
                    ErrorCode = Model.Api.V1.Authentication.AuthenticationErrorCode.ScGusIntegrationDisabled
                };
            }
        }

        public ClaimsIdentity Authenticate(string userName, string password, string debugApiKey)
        {
            return _updateServiceBehavior.Authenticate(userName, password, debugApiKey);
        }

        public bool PasswordInitializationRequired()
        {
            return _updateServiceBehavior.PasswordInitializationRequired();
        }

        public bool IsScGusIntegrationDisabled()
        {
            return _updateServiceBehavior.GetMasterGusParameters().IsScGusIntegrationDisabled;
        }

        public bool UseMainGusAsProxy()
        {
            return _updateServiceBehavior.GetMasterGusParameters().UseMainAsProxy;
        }

        public void RaiseGusState()
        {
            _updateServiceBehavior.RaiseGusState();
        }

        public void RaiseProducts()
        {
            _updateServiceBehavior.RaiseProducts();
        }

        public bool IsPreviouslyEnrolledOrDefault(string gusId)
        {
            return _updateServiceBehavior.IsPreviouslyEnrolledOrDefault(gusId);
        }

        /// <summary>
        /// IsMainGus is true only when the behavior reports GusType.Master; every other type gives
        /// false.
        /// </summary>
        public Model.Api.GusInformation GetGusInformation()
        {
            return new Model.Api.GusInformation
            {
                IsMainGus = _updateServiceBehavior.GetGusType() == Common.GusType.Master
            };
        }

        /// <summary>
        /// V1 notifications. GetType() equality keeps only items whose runtime type is exactly
        /// UpdateNotification, so subclasses of it are excluded, before the list is mapped to the
        /// V1 model.
        /// </summary>
        public IEnumerable<Model.Api.V1.Notifications.Notification> GetNotifications()
        {
            var businessNotifications = _updateServiceBehavior.GetNotifications().Where(x => x.GetType() == typeof(Business.Model.Notifications.UpdateNotification));

            return _mappingHelper.Map<IEnumerable<Business.Model.Notifications.Notification>, IEnumerable<Model.Api.V1.Notifications.Notification>>(businessNotifications);
        }

        /// <summary>
        /// V2 notifications: all business notifications are mapped first, then the optional query
        /// narrows the web models. A null query, or a filter list that is null or empty, leaves
        /// that dimension unfiltered. Filters that are supplied combine with AND.
        /// </summary>
        public IEnumerable<Model.Api.V2.Notifications.Notification> GetNotifications(QueryNotification query)
        {
            var businessNotifications = _updateServiceBehavior.GetNotifications();
            var webNotifications = _mappingHelper.Map<IEnumerable<Business.Model.Notifications.Notification>, IEnumerable<Model.Api.V2.Notifications.Notification>>(businessNotifications);

            if (query != null)
            {
                if (query.Types != null && query.Types.Any())
                {
                    // The filters are chained Where calls and stay deferred: nothing is filtered
                    // until the caller enumerates the result. Each check rebuilds the query list
                    // with ToList for every item.
                    webNotifications = webNotifications.Where(x => query.Types.ToList().Contains(x.Type));
                }

                if (query.Severities != null && query.Severities.Any())
                {
                    webNotifications = webNotifications.Where(x => query.Severities.ToList().Contains(x.Severity));
                }

                if (query.SourceNames != null && query.SourceNames.Any())
                {
                    // Source names are the only filter that ignores case, using the invariant
                    // culture, so "Server" and "server" select the same items. Types, severities
                    // and source types use default equality.
                    webNotifications = webNotifications.Where(x => query.SourceNames.ToList().Contains(x.SourceName, StringComparer.InvariantCultureIgnoreCase));
                }

                if (query.SourceTypes != null && query.SourceTypes.Any())
                {
                    webNotifications = webNotifications.Where(x => query.SourceTypes.ToList().Contains(x.SourceType));
                }
            }

            return webNotifications;
        }

        /// <summary>
        /// Maps the behavior's diagnostic entries and appends one synthetic password diagnostic
        /// stamped with the current UTC time.
        /// </summary>
        public IEnumerable<Diagnostic> GetDiagnostics()
        {
            var diagnostics = _updateServiceBehavior.GetDiagnostics();

            // ToList materializes the mapped sequence so that Add can append to it. If mapping
            // gives null, the null-conditional calls skip the append and null is returned.
            var webDiagnostics = _mappingHelper.Map<IEnumerable<Common.Diagnostics.DiagnosticEntry>, IEnumerable<Diagnostic>>(diagnostics)?.ToList();

            // When a password still needs initializing, the entry is PasswordNotSet with type
            // Error; otherwise it is PasswordSet with the plain Diagnostic type. The behavior is
            // asked separately for each of the two properties.
            webDiagnostics?.Add(new Diagnostic
            {
                Code = _updateServiceBehavior.PasswordInitializationRequired() ? DiagnosticCode.PasswordNotSet : DiagnosticCode.PasswordSet,
                Type = _updateServiceBehavior.PasswordInitializationRequired() ? DiagnosticType.Error : DiagnosticType.Diagnostic,
                Timestamp = DateTime.UtcNow
            });

            return webDiagnostics;
        }

        public void DownloadGpackItemForPeer(GpackItemAndRegexWrapper item)
        {
            var businessGpackAndRegex = _mappingHelper.Map<GpackItemAndRegexWrapper, Business.Model.GpackItemAndRegexWrapper>(item);
            _updateServiceBehavior.DownloadGpackItemForPeer(businessGpackAndRegex);
        }

        public bool HasInternet()
        {
            return _updateServiceBehavior.HasInternet();
        }

        public bool HasDiskSpace(string fileUrl)
        {
            return _updateServiceBehavior.HasDiskSpace(fileUrl);
        }

        /// <summary>
        /// Null when nothing is downloading or the current download carries no GpackItem; otherwise
        /// only the download URL and the gpack id are exposed.
        /// </summary>
        public CurrentDownloadInfo GetCurrentDownloadInformation()
        {
            var currentDownloadInfo = _updateServiceBehavior.GetCurrentDownloadInformation();

            if (currentDownloadInfo?.GpackItem == null)
            {
                return null;
            }

            return new CurrentDownloadInfo
            {
                DownloadUrl = currentDownloadInfo.GpackItem.DownloadUrl,
                GpackId = currentDownloadInfo.GpackItem.Id
            };
        }

        /// <summary>
        /// The token is nullable. An absent token becomes an empty string, so callers always get a
        /// string back.
        /// </summary>
        public string GetLegacyDownloadToken()
        {
            var token = _updateServiceBehavior.GetLegacyDownloadToken();
            return token.HasValue ? token.ToString() : string.Empty;
        }

        public Model.Api.V1.Proxy.GusType ApiProxyGetGusType()
        {
            var gusType = _updateServiceBehavior.GetGusType();
            return _mappingHelper.Map<Common.GusType, Model.Api.V1.Proxy.GusType>(gusType);
        }

        /// <summary>
        /// Returns null when the behavior has no master parameters. The master address is
        /// upper-cased, so "abc" gives "ABC", and a null, empty or whitespace address becomes an
        /// empty string.
        /// </summary>
        public Model.Api.V1.Proxy.MasterGusParameters ApiProxyGetMasterGusParameters()
        {
            var masterGusParameters = _updateServiceBehavior.GetMasterGusParameters();

            if (masterGusParameters == null)
            {
                return null;
            }

            var masterAddress = _updateServiceBehavior.GetMasterAddress();

            return new Model.Api.V1.Proxy.MasterGusParameters
            {
                IsMaster = _updateServiceBehavior.GetGusType() == Common.GusType.Master,
                SecurityCenterDirectory = masterGusParameters.SecurityCenterDirectory,
                MasterConnectionString = string.IsNullOrWhiteSpace(masterAddress) ? string.Empty : masterAddress.ToUpper()
            };
        }

        /// <summary>
        /// Proxy-forwarded download: the mapped request gets the caller's route ids before it is
        /// queued, and the queued request id is returned.
        /// </summary>
        public Guid QueueApiDownloadRequest(DownloadRequestEntry downloadRequestEntry, IEnumerable<string> gusRouteIds)
        {
            //map main service entry to core
            var downloadRequest = _mappingHelper.Map<DownloadRequestEntry, Business.Model.DownloadRequests.ProxyDownloadRequest>(downloadRequestEntry);
            downloadRequest.GusRouteIds = gusRouteIds;

            try
            {
                return _updateServiceBehavior.QueueDownloadRequest(downloadRequest);
            }
            catch (GenericException ex)
            {
                // 1) Convert core exception to web api exception
                var errors = _mappingHelper.Map<IEnumerable<Common.Models.Error<int>>, IEnumerable<Error>>(ex.ResponseErrors);

                // The checks run in order, so the first matching rule picks the status and every
                // mapped error goes with it. Code 7 gives 310, then code 4 gives 503, then code 2
                // or 3 gives 400, and anything else gives 500. For example, a list holding codes 4
                // and 2 yields 503.
                if (errors.SingleOrDefault(x => x.ErrorCode == 7) != null)
                {
                    throw new ResponseException((HttpStatusCode)310, errors); // HTTP 310 Too many redirects (Proxy is busy)
                }

                if (errors.SingleOrDefault(x => x.ErrorCode == 4) != null) //QueueFull
                {
                    throw new ResponseException(HttpStatusCode.ServiceUnavailable, errors); // HTTP 503 Server too busy (Main is busy)
                }

                //General errors
                if (errors.FirstOrDefault(x => x.ErrorCode == 2 || x.ErrorCode == 3 || x.ErrorCode == 3) != null)
                {
                    throw new ResponseException(HttpStatusCode.BadRequest, errors);  // HTTP 400 Bad Request (Input Validation)
                }

                throw new ResponseException(HttpStatusCode.InternalServerError, errors);  // HTTP 500 Internal Server Error (Anything Else)
            }
        }

        public DownloadRequest GetProxyDownloadRequest(Guid downloadRequestId)
        {
            var downloadRequestCore = _updateServiceBehavior.GetDownloadRequest(downloadRequestId);

            return _mappingHelper.Map<Business.Model.DownloadRequests.DownloadRequest, DownloadRequest>(downloadRequestCore);
        }

        /// <summary>
        /// Formats the latest successful refresh as year-month-day and 24-hour time; null when no
        /// refresh has been recorded.
        /// </summary>
        public string GetLatestSuccessfulLicenseRefresh()
        {
            return _updateServiceBehavior.GetLatestSuccessfulLicenseRefresh()?.ToString("yyyy-MM-dd HH:mm:ss");
        }

        /// <summary>
        /// Reuses the V2 GetNotifications path filtered to type Update, keeps the
        /// UpdateNotification instances, and returns the first whose update type is the service or
        /// the client variant. Null when no such notification exists.
        /// </summary>
        public SecurityCenterUpdate GetSecurityCenterCurrentUpdateVersion()
        {
            var updates = GetNotifications(new QueryNotification
            {
                Types = new List<NotificationType>()
                {
                    NotificationType.Update
                }
            }).OfType<UpdateNotification>();

            if (updates.Any())
            {
                var sc = updates.FirstOrDefault(x => x.UpdateType == Model.Api.V2.Notifications.UpdateType.SecurityCenterService || x.UpdateType == Model.Api.V2.Notifications.UpdateType.SecurityCenterClient);
                if (sc != null)
                {
                    return new SecurityCenterUpdate
                    {
                        Name = sc.Title,
                        Version = sc.Version
                    };
                }
            }
            return null;
        }

        public void ScInstallationComplete()
        {
            _updateServiceBehavior.ScInstallationComplete();
        }

        /// <summary>
        /// V1 installer arguments are first converted to the V2 model, and the V2 overload then
        /// maps them to the business model, so both API versions end in the same behavior call.
        /// </summary>
        public void ScInstallationComplete(ScInstallationArguments arguments)
        {
            var updatedArguments = _mappingHelper.Map<ScInstallationArguments, Model.Api.V2.SecurityCenter.Installer.ScInstallationArguments>(arguments);
            ScInstallationComplete(updatedArguments);
        }

        public void ScInstallationComplete(Model.Api.V2.SecurityCenter.Installer.ScInstallationArguments arguments)
        {
            var businessArguments = _mappingHelper.Map<Model.Api.V2.SecurityCenter.Installer.ScInstallationArguments, Business.Model.ScInstallationArguments>(arguments);
            _updateServiceBehavior.ScInstallationComplete(businessArguments);
        }

        public MasterGusEndpoints GetMasterGusEndpoints(Uri requestUri)
        {
            var masterGusEndpoints = _updateServiceBehavior.GetMasterGusEndpoints(requestUri);
            return _mappingHelper.Map<Business.Model.MasterGusEndpoints, MasterGusEndpoints>(masterGusEndpoints);
        }

        public Model.Api.Settings GetSettings()
        {
            var settings = _updateServiceBehavior.GetSettings();
            return _mappingHelper.Map<Business.Model.Settings, Model.Api.Settings>(settings);
        }

        /// <summary>
        /// The web model is mapped onto the settings just read from the behavior, not onto a new
        /// object. Business properties that the web model does not carry therefore keep their
        /// stored values.
        /// </summary>
        public Model.Api.Settings SaveSettings(Model.Api.Settings settings)
        {
            var currentSettings = _updateServiceBehavior.GetSettings();
            //update current settings with Webapi model properties
            var settingsToSave = _mappingHelper.Map(settings, currentSettings);

            Business.Model.Settings savedSettings;
            try
            {
                savedSettings = _updateServiceBehavior.SaveSettings(settingsToSave);
            }
            catch (ValidationException ex)
            {
                // A validation failure becomes a 400 response holding one error with the
                // exception's code and message; other exceptions propagate.
                var errors = new List<Error>
                {
                    new Error { ErrorCode = ex.ErrorCode, Message = ex.Message }
                };

                throw new ResponseException(HttpStatusCode.BadRequest, errors);
            }

            return _mappingHelper.Map<Business.Model.Settings, Model.Api.Settings>(savedSettings);
        }

        public Model.Api.ServiceUser GetServiceUser()
        {
            var serviceUser = _updateServiceBehavior.GetServiceUser();
            return _mappingHelper.Map<Business.Model.ServiceUser, Model.Api.ServiceUser>(serviceUser);
        }

        /// <summary>
        /// Same pattern as SaveSettings: a ValidationException from saving becomes a single-error
        /// 400, and on success the saved user is mapped back.
        /// </summary>
        public Model.Api.ServiceUser SaveServiceUser(Model.Api.NewServiceUser serviceUser)
        {
            var serviceUserToSave = _mappingHelper.Map<Model.Api.NewServiceUser, Business.Model.NewServiceUser>(serviceUser);

            Business.Model.ServiceUser savedServiceUser;
            try
            {
                savedServiceUser = _updateServiceBehavior.SaveServiceUser(serviceUserToSave);
            }
            catch (ValidationException ex)
            {
                var errors = new List<Error>
                {
                    new Error { ErrorCode = ex.ErrorCode, Message = ex.Message }
                };

                throw new ResponseException(HttpStatusCode.BadRequest, errors);
            }

            return _mappingHelper.Map<Business.Model.ServiceUser, Model.Api.ServiceUser>(savedServiceUser);
        }

        public bool DeleteServiceUser()
        {
            return _updateServiceBehavior.DeleteServiceUser();
        }

        public void SoftwareInstallationCompleted(SoftwareInstallationArguments arguments)
        {
            var updatedArguments = _mappingHelper.Map<SoftwareInstallationArguments, Business.Model.SoftwareInstallationArguments>(arguments);
            _updateServiceBehavior.SoftwareInstallationCompleted(updatedArguments);
        }

        /// <summary>
        /// Returns user-facing messages instead of throwing. An empty list means the password was
        /// changed; otherwise the list holds exactly one message, chosen by the exception that was
        /// caught.
        /// </summary>
        public IEnumerable<string> ChangeGusPassword(ChangePassword changePassword)
        {
            var changePasswordToSave = _mappingHelper.Map<ChangePassword, Business.Model.ChangePassword>(changePassword);

            var errors = new List<string>();
            try
            {
                _updateServiceBehavior.ChangeGusPassword(changePasswordToSave);
            }
            catch (WrongPasswordException)
            {
                errors.Add(CommonResources.STE_MESSAGE_FAILED_TO_CHANGE_GUS_PASSWORD_WRONG_PASSWORD);
            }
            catch (PasswordMismatchException)
            {
                errors.Add(CommonResources.STE_MESSAGE_FAILED_TO_CHANGE_GUS_PASSWORD_NEWPASSWORD_MISMATCH);
            }
            catch (PasswordPolicyException e) when (e.PolicyViolations == PasswordPolicies.PasswordUsedRecently)
            {
                // Each policy clause matches only when PolicyViolations equals that single value.
                // Any other value, like any unlisted exception type, falls to the final catch and
                // gets the generic failure message.
                errors.Add(CommonResources.STE_MESSAGE_GUS_PASSWORD_POLICY_USE_DIFFERENT_PASSWORD);
            }
            catch (PasswordPolicyException e) when (e.PolicyViolations == PasswordPolicies.UseOfValidCharactersIsMandatory)
            {
                errors.Add(CommonResources.STE_MESSAGE_GUS_PASSWORD_POLICY_VALID_CHARACTERS);
            }
            catch (PasswordPolicyException e) when (e.PolicyViolations == PasswordPolicies.MinimumLength)
            {
                errors.Add(CommonResources.STE_MESSAGE_GUS_PASSWORD_POLICY_MINIMUM_LENGTH);
            }
            catch
            {
                errors.Add(CommonResources.STE_MESSAGE_FAILED_CHANGE_PASSWORD);
            }

            return errors;
        }

        /// <summary>
        /// Maps the request, enrolls through the behavior, and maps the resulting business
        /// enrollment state back to the API enum.
        /// </summary>
        public SlaveEnrollmentState EnrollSlave(SlaveEnrollmentRequest slaveEnrollmentRequest)
        {
            var businessRequest = _mappingHelper.Map<SlaveEnrollmentRequest, Business.Model.SlaveEnrollmentRequest>(slaveEnrollmentRequest);
            var enrollmentState = _updateServiceBehavior.EnrollSlave(businessRequest);
            return _mappingHelper.Map<Business.Model.SlaveEnrollmentState, SlaveEnrollmentState>(enrollmentState);
        }

        /// <summary>
        /// Builds an X509Certificate2 from the posted certificate data only when it is present; a
        /// null body or a null certificate passes null to the behavior.
        /// </summary>
        public bool UpdateSlaveCertificate(string slaveId, SlaveCertificate slaveCertificate)
        {
            var certificate = slaveCertificate?.Certificate != null ? new X509Certificate2(slaveCertificate.Certificate) : null;
            return _updateServiceBehavior.UpdateSlaveCertificate(slaveId, certificate);
        }

        /// <summary>
        /// Maps the reported state. When the caller sent no version, the version is taken from the
        /// stored slave's update-service product so the saved state carries one.
        /// </summary>
        public void SetSlaveGusState(string gusId, GusState gusState)
        {
            var state = _mappingHelper.Map<GusState, Business.Model.GusState>(gusState);

            // Optionally fill in the version if we defaulted it
            if (gusState.Version == null)
            {
                var slave = _updateServiceBehavior.GetSlave(gusId);
                // SingleOrDefault gives null if the slave is unknown, has no product list, or
                // lacks that product. In each of those cases the mapped state keeps its defaulted
                // version.
                var gusProduct = slave?.Products?.SingleOrDefault(x => x.Id == ProductIds.LantedorUpdateService);
                if (gusProduct != null)
                {
                    state.Version = gusProduct.Version;
                }
            }

            _updateServiceBehavior.SetSlaveGusState(gusId, state);
        }

        /// <summary>
        /// The V1 and V2 overloads below differ only in the source model. Each materializes the
        /// mapped sequence with ToList because the behavior takes a list.
        /// </summary>
        public void SetSlaveProducts(string gusId, IEnumerable<Model.Api.V1.Slaves.Products.Product> products)
        {
            var businessProducts = _mappingHelper.Map<IEnumerable<Model.Api.V1.Slaves.Products.Product>, IEnumerable<Business.Model.Products.Product>>(products);

            _updateServiceBehavior.SetSlaveProducts(gusId, businessProducts.ToList());
        }

        public void SetSlaveUpdates(string gusId, IEnumerable<Model.Api.V1.Slaves.Updates.Update> updates)
        {
            var businessUpdates = _mappingHelper.Map<IEnumerable<Model.Api.V1.Slaves.Updates.Update>, IEnumerable<Update>>(updates);

            _updateServiceBehavior.SetSlaveUpdates(gusId, businessUpdates.ToList());
        }

        public void SetSlaveUpdateResults(Guid callbackId, IEnumerable<Model.Api.V1.Slaves.UpdateResults.UpdateResult> updateResults)
        {
            // The whole result list maps to one AsyncCallback. Its Id is then set to the callback
            // id passed by the caller, tying these results to that callback.
            var result = _mappingHelper.Map<IEnumerable<Model.Api.V1.Slaves.UpdateResults.UpdateResult>, Business.Model.Callbacks.AsyncCallback<Business.Model.InstallationRequests>>(updateResults);
            result.Id = callbackId;

            _updateServiceBehavior.SetSlaveUpdateResults(result);
        }

        public void SetSlaveProducts(string gusId, IEnumerable<Model.Api.V2.Slaves.Products.Product> products)
        {
            var businessProducts = _mappingHelper.Map<IEnumerable<Model.Api.V2.Slaves.Products.Product>, IEnumerable<Product>>(products);

            _updateServiceBehavior.SetSlaveProducts(gusId, businessProducts.ToList());
        }

        public void SetSlaveUpdates(string gusId, IEnumerable<Model.Api.V2.Slaves.Updates.Update> updates)
        {
            var businessUpdates = _mappingHelper.Map<IEnumerable<Model.Api.V2.Slaves.Updates.Update>, IEnumerable<Update>>(updates);

            _updateServiceBehavior.SetSlaveUpdates(gusId, businessUpdates.ToList());
        }

        public void SetSlaveUpdateResults(Guid callbackId, IEnumerable<Model.Api.V2.Slaves.UpdateResults.UpdateResult> updateResults)
        {
            var result = _mappingHelper.Map<IEnumerable<Model.Api.V2.Slaves.UpdateResults.UpdateResult>, Business.Model.Callbacks.AsyncCallback<Business.Model.InstallationRequests>>(updateResults);
            result.Id = callbackId;

            _updateServiceBehavior.SetSlaveUpdateResults(result);
        }

        public void SetSlaveAlerts(string gusId, IEnumerable<Model.Api.V2.Slaves.Alerts.Alert> alerts)
        {
            var businessAlerts = _mappingHelper.Map<IEnumerable<Model.Api.V2.Slaves.Alerts.Alert>, IEnumerable<Business.Model.Alerts.Alert>>(alerts);

            _updateServiceBehavior.SetSlaveAlerts(gusId, businessAlerts.ToList());
        }

        public bool DisableInternet(string token)
        {
            return _updateServiceBehavior.DisableInternet(token);
        }

        public bool EnableInternet(string token)
        {
            return _updateServiceBehavior.EnableInternet(token);
        }

        public bool DeleteGpackFolder(string token)
        {
            return _updateServiceBehavior.DeleteGpackFolder(token);
        }

        public Model.Api.V1.Test.UpdateServiceState GetServiceState(string token)
        {
            var serviceState = _updateServiceBehavior.GetUpdateServiceState(token);
            return _mappingHelper.Map<Common.UpdateServiceState, Model.Api.V1.Test.UpdateServiceState>(serviceState);
        }

        /// <summary>
        /// Returns null in two cases: the token fails IsCheckForUpdateTokenValid, so no check runs,
        /// or the check finds no updates. The return value alone does not tell these apart.
        /// </summary>
        public IEnumerable<Model.Api.V1.Test.CheckForUpdateProductResult> CheckForUpdate(string token)
        {
            if (!_updateServiceBehavior.IsCheckForUpdateTokenValid(token))
            {
                return null;
            }

            var updates = _updateServiceBehavior.CheckForUpdate();
            return updates.Any() ? _mappingHelper.Map<IEnumerable<Update>, IEnumerable<Model.Api.V1.Test.CheckForUpdateProductResult>>(updates) : null;
        }

        /// <summary>
        /// A null query throws. A query with null or empty ProductIds returns every product;
        /// otherwise a product is kept when any listed id satisfies IdEquals.
        /// </summary>
        public IEnumerable<Model.Api.Product> GetProducts(Model.Api.ProductQuery query)
        {
            if (query == null) throw new ArgumentNullException(nameof(query));

            var products = _updateServiceBehavior.GetProducts(x => query.ProductIds.IsNullOrEmpty() || query.ProductIds.Any(x.IdEquals));
            return _mappingHelper.Map<IEnumerable<Business.Model.Products.Product>, IEnumerable<Model.Api.Product>>(products);
        }

        public Model.Api.Product GetProduct(Guid id)
        {
            var product = _updateServiceBehavior.GetProduct(id);
            return _mappingHelper.Map<Product, Model.Api.Product>(product);
        }

        /// <summary>
        /// Each filter list is ignored when null or empty, and the two combine with AND. An empty
        /// query returns every cached update; gpack ids 1 and 2 with product id P return only those
        /// of 1 or 2 that belong to P.
        /// </summary>
        public IEnumerable<Model.Api.ProductUpdate> GetUpdates(Model.Api.ProductUpdateQuery query)
        {
            if (query == null) throw new ArgumentNullException(nameof(query));

            Func<Update, bool> filter = update =>
            {
                return (query.GpackIds.IsNullOrEmpty() || query.GpackIds.Any(id => update.Id == id))
                    && (query.ProductIds.IsNullOrEmpty() || query.ProductIds.Any(id => update.ProductId == id));
            };

            var updates = _updateServiceBehavior.GetCachedUpdates(filter);

            return MapUpdates(updates);
        }

        /// <summary>
        /// Looks up one cached update by gpack id. SingleOrDefault returns null when the cache has
        /// none, and the result passes through MapUpdates so it carries its prerequisite id.
        /// </summary>
        public Model.Api.ProductUpdate GetUpdate(int gpackId)
        {
            Func<Update, bool> filter = update => update.Id == gpackId;

            var updates = _updateServiceBehavior.GetCachedUpdates(filter);

            return MapUpdates(updates).SingleOrDefault();
        }

        /// <summary>
        /// Returns the cached updates whose Hash equals, ignoring case, the Prerequisite.Hash of
        /// any input update; updates without a prerequisite contribute nothing. With recursive set,
        /// it repeats on each set it finds and unions the results, stopping when a level finds
        /// none.
        /// </summary>
        private IEnumerable<Update> GetUpdatePrerequisites(IEnumerable<Update> updates, bool recursive = false)
        {
            if (!updates.Any())
            {
                return Enumerable.Empty<Update>();
            }

            // The predicate runs once per cached update and rescans the input each time,
            // collecting the non-null prerequisite hashes. For example, if A needs hash h1 and B
            // has hash h1, B is returned.
            Func<Update, bool> predicate = update => updates.Select(x => x.Prerequisite?.Hash)
                                                            .Where(x => x != null)
                                                            .Any(x => x.Equals(update.Hash, StringComparison.InvariantCultureIgnoreCase));

            var prerequisitesOfUpdates = _updateServiceBehavior.GetCachedUpdates(predicate);

            if (!recursive) return prerequisitesOfUpdates;

            // Example: A needs B and B needs C. The first level yields B, the next yields C, and
            // the next is empty and stops, giving B and C. Union drops duplicates.
            return prerequisitesOfUpdates.Union(GetUpdatePrerequisites(prerequisitesOfUpdates, recursive));
        }

        /// <summary>
        /// Maps updates to API models and links each to its direct prerequisite. Prerequisites are
        /// looked up once for the whole batch, without recursion.
        /// </summary>
        private IEnumerable<Model.Api.ProductUpdate> MapUpdates(IEnumerable<Update> updates)
        {
            var prerequisites = GetUpdatePrerequisites(updates);

            var productUpdates = new List<Model.Api.ProductUpdate>();
            foreach (var update in updates)
            {
                var productUpdate = _mappingHelper.Map<Update, Model.Api.ProductUpdate>(update);

                // Only updates with a non-blank prerequisite hash get PrerequisiteGpackIds. When
                // the prerequisite is not in the cache, the field is left as the mapper set it.
                var prerequisiteHash = update?.Prerequisite?.Hash;
                if (!string.IsNullOrWhiteSpace(prerequisiteHash))
                {
                    var prerequisiteGpack = prerequisites.SingleOrDefault(x => x.Hash.Equals(prerequisiteHash, StringComparison.InvariantCultureIgnoreCase));
                    if (prerequisiteGpack != null)
                    {
                        // At most one prerequisite id is recorded, since each update names a
                        // single prerequisite hash.
                        productUpdate.PrerequisiteGpackIds = new[] { prerequisiteGpack.Id };
                    }
                }

                productUpdates.Add(productUpdate);
            }

            return productUpdates;
        }

        /// <summary>
        /// Runs a check for updates and translates failures. A CustomException whose message equals
        /// the cannot-execute resource becomes 409 Conflict; any other CustomException becomes 400
        /// with the fault's message; other exceptions propagate. The filtered catch must come
        /// first, because the unfiltered one would also catch it.
        /// </summary>
        public void RefreshProductUpdates()
        {
            try
            {
                _updateServiceBehavior.CheckForUpdate();
            }
            catch (CustomException ex) when (ex.Message == CommonResources.STE_FAILURE_CANNOT_EXECUTE_REQUEST)
            {
                throw new ResponseException(CommonResources.STE_FAILURE_CANNOT_EXECUTE_REQUEST, HttpStatusCode.Conflict);
            }
            catch (CustomException ex)
            {
                throw new ResponseException(ex.Fault?.Message, HttpStatusCode.BadRequest);
            }
        }

        /// <summary>
        /// A null request throws. With IncludePrerequisites set, the transitive prerequisites of
        /// the requested cached updates are added, and the request object itself is changed so its
        /// GpackIds holds the expanded list.
        /// </summary>
        public Guid DownloadUpdates(Model.Api.DownloadUpdates downloadUpdates)
        {
            if (downloadUpdates == null) throw new ArgumentNullException(nameof(downloadUpdates));

            var gpackIds = new List<int>(downloadUpdates.GpackIds);

            if (downloadUpdates.IncludePrerequisites)
            {
                var updateItems = _updateServiceBehavior.GetCachedUpdates(u => downloadUpdates.GpackIds.Any(x => u.Id == x));

                var prerequisites = GetUpdatePrerequisites(updateItems, true);
                // Union keeps first-occurrence order and drops duplicates. Requested [10], where
                // 10 needs 11 and 11 needs 12, becomes [10, 11, 12]; an id that is both requested
                // and a prerequisite appears once.
                gpackIds = gpackIds.Union(prerequisites.Select(prerequisite => prerequisite.Id)).ToList();

                downloadUpdates.GpackIds = gpackIds.ToArray();
            }

            // Errors are translated as in RefreshProductUpdates: 409 for the cannot-execute
            // message, and 400 with the fault message for any other CustomException.
            try
            {
                return _updateServiceBehavior.StartUpdateDownloads(downloadUpdates.GpackIds);
            }
            catch (CustomException ex) when (ex.Message == CommonResources.STE_FAILURE_CANNOT_EXECUTE_REQUEST)
            {
                throw new ResponseException(CommonResources.STE_FAILURE_CANNOT_EXECUTE_REQUEST, HttpStatusCode.Conflict);
            }
            catch (CustomException ex)
            {
                throw new ResponseException(ex.Fault?.Message, HttpStatusCode.BadRequest);
            }
        }

        /// <summary>
        /// Mirrors DownloadUpdates, including the change to the caller's GpackIds, but starts
        /// installations instead of downloads and returns that request's id.
        /// </summary>
        public Guid InstallUpdates(Model.Api.InstallUpdates installUpdates)
        {
            if (installUpdates == null) throw new ArgumentNullException(nameof(installUpdates));

            var gpackIds = new List<int>(installUpdates.GpackIds);

            if (installUpdates.IncludePrerequisites)
            {
                var updateItems = _updateServiceBehavior.GetCachedUpdates(u => installUpdates.GpackIds.Any(x => u.Id == x));

                var prerequisites = GetUpdatePrerequisites(updateItems, true);
                gpackIds = gpackIds.Union(prerequisites.Select(prerequisite => prerequisite.Id)).ToList();

                installUpdates.GpackIds = gpackIds.ToArray();
            }

            try
            {
                return _updateServiceBehavior.StartUpdateInstallations(installUpdates.GpackIds);
            }
            catch (CustomException ex) when (ex.Message == CommonResources.STE_FAILURE_CANNOT_EXECUTE_REQUEST)
            {
                throw new ResponseException(CommonResources.STE_FAILURE_CANNOT_EXECUTE_REQUEST, HttpStatusCode.Conflict);
            }
            catch (CustomException ex)
            {
                throw new ResponseException(ex.Fault?.Message, HttpStatusCode.BadRequest);
            }
        }

        /// <summary>
        /// Download and installation requests are both read through GetUpdateRequest and differ
        /// only in the API model they map to.
        /// </summary>
        public Model.Api.DownloadRequest GetDownloadRequest(Guid id)
        {
            var request = _updateServiceBehavior.GetUpdateRequest(id);
            return _mappingHelper.Map<Business.Model.Updates.UpdateRequest, Model.Api.DownloadRequest>(request);
        }

        public Model.Api.InstallationRequest GetInstallationRequest(Guid id)
        {
            var request = _updateServiceBehavior.GetUpdateRequest(id);
            return _mappingHelper.Map<Business.Model.Updates.UpdateRequest, Model.Api.InstallationRequest>(request);
        }

        /// <summary>
        /// Shares RefreshUpdates with WebUpdateCheckForUpdate, so failures are swallowed and the
        /// caller never sees an error.
        /// </summary>
        public void ApiUpdateCheckForUpdate()
        {
            RefreshUpdates();
        }

        /// <summary>
        /// App download request. Unlike the proxy overload, no route ids are set and exceptions are
        /// not translated.
        /// </summary>
        public Guid QueueApiDownloadRequest(Model.Api.V1.DownloadRequests.DownloadRequestEntry downloadRequestEntry)
        {
            var downloadRequest = _mappingHelper.Map<Model.Api.V1.DownloadRequests.DownloadRequestEntry, Business.Model.DownloadRequests.AppDownloadRequest>(downloadRequestEntry);
            return _updateServiceBehavior.QueueDownloadRequest(downloadRequest);
        }

        /// <summary>
        /// Null for an unknown id. Otherwise the mapped request's FilePath is set from
        /// GetDownloadFilePath for the same id.
        /// </summary>
        public Model.Api.V1.DownloadRequests.DownloadRequest GetApiDownloadRequest(Guid downloadRequestId)
        {
            var request = _updateServiceBehavior.GetDownloadRequest(downloadRequestId);

            if (request == null)
            {
                return null;
            }

            var mappedRequest = _mappingHelper.Map<Business.Model.DownloadRequests.DownloadRequest, Model.Api.V1.DownloadRequests.DownloadRequest>(request);
            mappedRequest.FilePath = _updateServiceBehavior.GetDownloadFilePath(downloadRequestId);

            return mappedRequest;
        }

        /// <summary>
        /// Master recruitment from the API. Errors are mapped, and if any carries a listed code the
        /// whole response is 400; otherwise it is 500. All mapped errors are attached either way.
        /// </summary>
        public void Recruit(MasterRecruitmentRequest masterRecruitmentRequest)
        {
            var recruitmentRequest = _mappingHelper.Map<MasterRecruitmentRequest, Business.Model.Recruitment.MasterRecruitmentRequest>(masterRecruitmentRequest);

            try
            {
                _updateServiceBehavior.Recruit(recruitmentRequest);
            }
            catch (GenericException gex)
            {
                var errors = _mappingHelper.Map<IEnumerable<Common.Models.Error<int>>, IEnumerable<Error>>(gex.ResponseErrors);

                // API expects badrequest for some specific errors, otherwise it should return serverinternal error
                if (errors.FirstOrDefault(x => x.ErrorCode == 1007 || // RecruitmentInvalidDomainCredentials
                                                x.ErrorCode == 1002 || // RecruitmentInvalidCredentials
                                                x.ErrorCode == 1003 || // RecruitmentCertificateMismatch
                                                x.ErrorCode == 1004) != null) // RecruitmentAlreadyEnrolled
                {
                    throw new ResponseException(HttpStatusCode.BadRequest, errors);  // HTTP 400 Bad Request (Input Validation)
                }

                throw new ResponseException(HttpStatusCode.InternalServerError, errors);  // HTTP 500 Internal Server Error (Anything Else)
            }
        }

        /// <summary>
        /// Lists servers for the enrollment view in any enrollment state, as chosen by IsServer.
        /// Each is shaped by GetWebEnrollmentSlave, without product data.
        /// </summary>
        public IEnumerable<Slave> GetWebEnrollmentsServers()
        {
            var enrollmentSlaveServers = new List<Slave>();
            var servers = _updateServiceBehavior.GetSlaves(IsServer);

            if (servers != null)
            {
                enrollmentSlaveServers.AddRange(servers.Select(businessSlave =>
                    GetWebEnrollmentSlave(businessSlave, SlaveType.Server)));
            }

            return enrollmentSlaveServers;
        }

        /// <summary>
        /// The complement of GetWebEnrollmentsServers: every slave for which IsServer is false,
        /// including those with no product list.
        /// </summary>
        public IEnumerable<Slave> GetWebEnrollmentsWorkstations()
        {
            var enrollmentSlaveWorkstations = new List<Slave>();
            var workstations = _updateServiceBehavior.GetSlaves(slave => !IsServer(slave));
            if (workstations != null)
            {
                enrollmentSlaveWorkstations.AddRange(workstations.Select(businessSlave =>
                    GetWebEnrollmentSlave(businessSlave, SlaveType.Workstation)));
            }

            return enrollmentSlaveWorkstations;
        }

        public bool ApproveSlave(string slaveId)
        {
            return _updateServiceBehavior.ApproveSlave(slaveId);
        }

        public bool RejectSlave(string slaveId)
        {
            return _updateServiceBehavior.RejectSlave(slaveId);
        }

        public bool DeleteSlave(string slaveId)
        {
            return _updateServiceBehavior.DeleteSlave(slaveId);
        }

        public bool ReplaceSlaveCertificate(string slaveId, string certificateThumbprint256)
        {
            return _updateServiceBehavior.ReplaceSlaveCertificate(slaveId, certificateThumbprint256);
        }

        /// <summary>
        /// Null for an unknown slave. LastSync is formatted with "G", the current culture's general
        /// date and long time. Thumbprints are filled only when a pinned certificate exists.
        /// </summary>
        public SlaveEnrollmentDetails GetSlaveEnrollmentDetails(string slaveId)
        {
            var businessSlave = _updateServiceBehavior.GetSlave(slaveId);
            if (businessSlave == null)
            {
                return null;
            }

            var slave = _mappingHelper.Map<Business.Model.Slave, SlaveEnrollmentDetails>(businessSlave);
            slave.LastSync = businessSlave.LastSync.ToString("G");

            var pinnedCertificate = _updateServiceBehavior.GetSlavePinnedCertificate(slaveId);
            if (pinnedCertificate != null)
            {
                // The SHA-1 thumbprint is computed from the pinned certificate, giving null when
                // it holds no certificate; the SHA-256 value is read as stored.
                slave.CertificateThumbprintSha1 = pinnedCertificate.Certificate?.GetCertificateThumbprintSha1();
                slave.CertificateThumbprintSha256 = pinnedCertificate.ThumbprintSha256;
            }

            return slave;
        }

        /// <summary>
        /// Returns null for a null, empty or whitespace id without asking the behavior, and null
        /// when no session exists for the id.
        /// </summary>
        public Model.Web.Slaves.Session GetSession(string id)
        {
            if (string.IsNullOrWhiteSpace(id))
            {
                return null;
            }

            var session = _updateServiceBehavior.GetSession(id);
            if (session == null)
            {
                return null;
            }

            return _mappingHelper.Map<Business.Model.SignalR.Session, Model.Web.Slaves.Session>(session);
        }

        /// <summary>
        /// Counts slaves that are Pending or AwaitingTrust. A slave in both states is counted once,
        /// because the predicate is evaluated once per slave.
        /// </summary>
        public int GetPendingMachinesCount()
        {
            var slaves = _updateServiceBehavior.GetSlaves(businessSlave => businessSlave.EnrollmentState == Business.Model.SlaveEnrollmentState.Pending || businessSlave.ConnectionStatus == Business.Model.ConnectionStatus.AwaitingTrust);
            return slaves.Count();
        }

        /// <summary>
        /// The mapped request is awaited on the behavior, and the certificate results are mapped
        /// back.
        /// </summary>
        public async Task<IEnumerable<CertificatesResult>> GetCertificates(CertificatesRequest certificatesRequest)
        {
            var businessCertificatesRequest =
                _mappingHelper.Map<CertificatesRequest, Business.Model.Recruitment.CertificatesRequest>(certificatesRequest);

            var result = await _updateServiceBehavior.GetCertificates(businessCertificatesRequest);

            return _mappingHelper.Map<IEnumerable<Business.Model.Recruitment.CertificateResult>, IEnumerable<CertificatesResult>>(result);
        }

        /// <summary>
        /// Web-page recruitment returns a result kind and a message instead of throwing. Only the
        /// first response error decides the outcome.
        /// </summary>
        public KeyValuePair<RecruitmentResultTypes, string> Recruit(RecruitmentRequest recruitmentRequest)
        {
            var businessRecruitmentRequest =
                _mappingHelper.Map<RecruitmentRequest, Business.Model.Recruitment.RecruitmentRequest>(
                    recruitmentRequest);

            try
            {
                _updateServiceBehavior.Recruit(businessRecruitmentRequest);
                return new KeyValuePair<RecruitmentResultTypes, string>(RecruitmentResultTypes.Success, CommonResources.STE_SUCCESFULLY_RECRUITED_THIS_MACHINE);
            }
            catch (GenericException gex)
            {
                var recruitError = gex.ResponseErrors.FirstOrDefault();
                return ResolveRecruitmentWebResultType(recruitError);
            }
        }

        /// <summary>
        /// The error code is cast to RecruitmentErrorCodes. Each listed code has its own result
        /// kind and message; any other value, including codes with no enum member, gives
        /// ServerInternalError. A connection error is reported as NotFound.
        /// </summary>
        private static KeyValuePair<RecruitmentResultTypes, string> ResolveRecruitmentWebResultType(Common.Models.Error<int> recruitError)
        {
            switch ((Business.Model.Recruitment.RecruitmentErrorCodes)recruitError.ErrorCode)
            {
                case Business.Model.Recruitment.RecruitmentErrorCodes.RecruitmentInvalidCredentials:
                    return new KeyValuePair<RecruitmentResultTypes, string>(RecruitmentResultTypes.InvalidCredentials, CommonResources.STE_BAD_REQUEST_TO_MACHINE);

                case Business.Model.Recruitment.RecruitmentErrorCodes.RecruitmentCertificateMismatch:
                    return new KeyValuePair<RecruitmentResultTypes, string>(RecruitmentResultTypes.CertificateMismatch, CommonResources.STE_UNABLE_TO_RECRUIT_MACHINE_DUE_TO_MASTER_GUS_CERTIFICATE_MISMATCH);

                case Business.Model.Recruitment.RecruitmentErrorCodes.RecruitmentAlreadyEnrolled:
                    return new KeyValuePair<RecruitmentResultTypes, string>(RecruitmentResultTypes.AlreadyEnrolled, CommonResources.STE_UNABLE_TO_RECRUIT_MACHINE_BECAUSE_ALREADY_ENROLLED);

                case Business.Model.Recruitment.RecruitmentErrorCodes.RecruitmentConnectionError:
                    return new KeyValuePair<RecruitmentResultTypes, string>(RecruitmentResultTypes.NotFound, CommonResources.STE_UNABLE_TO_REACH_THIS_MACHINE);

                case Business.Model.Recruitment.RecruitmentErrorCodes.RecruitmentMasterUpdateRequired:
                    return new KeyValuePair<RecruitmentResultTypes, string>(RecruitmentResultTypes.RequiresGusUpdate, CommonResources.STE_UNABLE_TO_ENROLL_MACHINE_GUS_UPDATE_REQUIRED);

                case Business.Model.Recruitment.RecruitmentErrorCodes.RecruitmentInvalidDomainCredentials:
                    return new KeyValuePair<RecruitmentResultTypes, string>(RecruitmentResultTypes.InvalidDomainUserCredentials, CommonResources.STE_INVALID_DOMAIN_USER_CREDENTIALS_ON_MACHINE);
            }

            return new KeyValuePair<RecruitmentResultTypes, string>(RecruitmentResultTypes.ServerInternalError, CommonResources.STE_UNABLE_TO_RECRUIT_MACHINE_DUE_TO_UNKNOWN_ERROR);
        }

        /// <summary>
        /// Home-view servers: only Enrolled slaves that IsServer accepts, each shaped by
        /// GetWebHomeSlave with product and update data.
        /// </summary>
        public IEnumerable<Slave> GetWebHomeServers()
        {
            var webServers = new List<Slave>();

            var slaveServers = _updateServiceBehavior.GetSlaves(businessSlave => businessSlave.EnrollmentState == Business.Model.SlaveEnrollmentState.Enrolled && IsServer(businessSlave));
            if (slaveServers != null)
            {
                webServers.AddRange(slaveServers.Select(businessSlave =>
                    GetWebHomeSlave(businessSlave, SlaveType.Server)));
            }

            return webServers;
        }

        public IEnumerable<Slave> GetWebHomeWorkstations()
        {
            var webWorkstations = new List<Slave>();

            var slaveWorkstation = _updateServiceBehavior.GetSlaves(businessSlave => businessSlave.EnrollmentState == Business.Model.SlaveEnrollmentState.Enrolled && !IsServer(businessSlave));
            if (slaveWorkstation != null)
            {
                webWorkstations.AddRange(slaveWorkstation.Select(businessSlave =>
                    GetWebHomeSlave(businessSlave, SlaveType.Workstation)));
            }

            return webWorkstations;
        }

        /// <summary>
        /// Maps one slave for the home view. Its products and updates depend on how the slave's
        /// update-service version compares to this one. Equal gives its mapped products and
        /// updates; SlaveHigher gives one synthetic update-tool product and update; any other
        /// result gives an empty product list.
        /// </summary>
        private Slave GetWebHomeSlave(Business.Model.Slave slave, SlaveType type)
        {
            var mappedSlave = _mappingHelper.Map<Business.Model.Slave, Slave>(slave);

            mappedSlave.Type = type;
            mappedSlave.LastSync = slave.LastSync.ToString("G");

            // Computed even when the mapped slave has no State, because it also decides which
            // products are shown below.
            var gusVersionComparison = _updateServiceBehavior.GetGusVersionComparison(slave.State?.Version);
            if (mappedSlave.State != null)
            {
                mappedSlave.State.GusVersionComparison = _mappingHelper.Map<Common.GusVersionComparison, TelroTo.Web.Model.Web.Slaves.GusVersionComparison>(gusVersionComparison);
            }

            var products = new List<LocalProductsAndUpdatesResult>();
            var updates = new List<CheckForUpdateProductResult>();

            if (gusVersionComparison == Common.GusVersionComparison.Equal)
            {
                products = GetWebHomeMappedProducts(slave.Products)?.ToList();
                // slave.Updates is mapped as-is. The products come from GetWebHomeMappedProducts,
                // which filters, orders and annotates them.
                updates.AddRange(_mappingHelper.Map<IEnumerable<Update>, IEnumerable<CheckForUpdateProductResult>>(slave.Updates));
            }
            else if (gusVersionComparison == Common.GusVersionComparison.SlaveHigher)
            {
                // The synthetic product carries the slave's reported version. The paired update
                // carries this machine's own version from GetGusState. Both use the update-service
                // product id.
                products.Add(new LocalProductsAndUpdatesResult
                {
                    ProductType = GpackItemType.UpdateTool,
                    InstalledVersion = slave.State?.Version,
                    ProductId = ProductIds.LantedorUpdateService
                });

                updates.Add(new CheckForUpdateProductResult
                {
                    ProductType = GpackItemType.UpdateTool,
                    NewVersion = _updateServiceBehavior.GetGusState().Version,
                    ProductId = ProductIds.LantedorUpdateService
                });
            }

            // Updates are attached to products only when the slave reports an update state other
            // than Ok. With Ok, or with no state, Products is set without the gathered updates.
            if (slave.State != null && slave.State.UpdateState != Common.UpdateServiceState.Ok)
            {
                products = GetWebHomeSlaveProductsAndUpdates(products, updates).ToList();
            }

            mappedSlave.Products = products;

            return mappedSlave;
        }

        /// <summary>
        /// A slave counts as a server when its ProductIds.SecurityCenter product is of the
        /// SecurityCenter type and has a ServerId. A missing slave, product list or product, or a
        /// different type, counts as a workstation.
        /// </summary>
        private bool IsServer(Business.Model.Slave slave)
        {
            return ((slave?.Products?.FirstOrDefault(x => x.Id == ProductIds.SecurityCenter) as SecurityCenter)?.ServerId).HasValue;
        }

        /// <summary>
        /// Keeps every product except those that are exactly GenericProduct and HiddenFromUI. The
        /// kept products are ordered by ProductIdComparer, and each is mapped with notes and a
        /// friendly release name. A null input yields an empty list.
        /// </summary>
        private IEnumerable<LocalProductsAndUpdatesResult> GetWebHomeMappedProducts(IEnumerable<Product> products)
        {
            var businessProducts = new List<LocalProductsAndUpdatesResult>();
            if (products != null)
            {
                //remove products hidden from the UI and sort the list by productId with our special Security Center comparer to ensure Security Center is always first in the list
                foreach (var businessProduct in products.Where(x => x.GetType() != typeof(GenericProduct) || (x.GetType() == typeof(GenericProduct) && !(x as GenericProduct).HiddenFromUI)).OrderBy(x => x.Id, new ProductIdComparer()))
                {
                    var webProduct = _mappingHelper.Map<Product, LocalProductsAndUpdatesResult>(businessProduct);

                    webProduct.ProductNotes = GetProductNotes(businessProduct);
                    webProduct.FriendlyVersionName = GetProductReleaseFriendlyName(businessProduct.Id, businessProduct.Version);

                    businessProducts.Add(webProduct);
                }


                //We would not want to display end-user Security Center Client Software as a plugin if its version is too old
                var securityCenterClientSoftwarePlugin = businessProducts.FirstOrDefault(x => x.ProductType == GpackItemType.SecurityClientInstaller);
                // Compares the major version with 10240: major 10200 removes the entry and 10240
                // keeps it. A null InstalledVersion makes the lifted comparison false, so the
                // entry stays.
                if (securityCenterClientSoftwarePlugin?.InstalledVersion?.Major < 10240)
                {
                    businessProducts.Remove(securityCenterClientSoftwarePlugin);
                }

                //Cleanup all released version below other products that are embedded in Security Center so we only have 1 result per correct products.
                businessProducts.RemoveAll(x => x.ProductType == GpackItemType.Unknown);
            }

            return businessProducts;
        }

        /// <summary>
        /// Mutates each product in place by setting Updates, and returns the same sequence. The
        /// SecurityCenter product collects SecurityCenter, SDK and addon updates; any other product
        /// collects updates matching its ProductId.
        /// </summary>
        private IEnumerable<LocalProductsAndUpdatesResult> GetWebHomeSlaveProductsAndUpdates(IEnumerable<LocalProductsAndUpdatesResult> products, IEnumerable<CheckForUpdateProductResult> updates)
        {
            foreach (var product in products)
            {
                var currentUpdates = new List<CheckForUpdateProductResult>();

                if (product.ProductType == GpackItemType.SecurityCenter)
                {
                    currentUpdates.AddRange(updates.Where(x => x.ProductType == GpackItemType.SecurityCenter || x.ProductType == GpackItemType.SecurityCenterSdk || x.ProductType == GpackItemType.SecurityCenterAddon));
                }
                else
                {
                    currentUpdates.AddRange(updates.Where(x => x.ProductId == product.ProductId));
                }

                product.Updates = currentUpdates;
            }

            return products;
        }

        /// <summary>
        /// Only the ProductIds.SecurityCenter product, and only when it is of the SecurityCenter
        /// type, has notes: its installed features. Everything else yields an empty sequence.
        /// </summary>
        private IEnumerable<string> GetProductNotes(Product product)
        {
            if (product.Id == ProductIds.SecurityCenter) // Security Center added features
            {
                if (product is SecurityCenter sc)
                {
                    return sc.InstalledFeatures;
                }
            }

            return Enumerable.Empty<string>();
        }

        /// <summary>
        /// Same mapping, type and LastSync as GetWebHomeSlave, but the product list is left as the
        /// mapper set it.
        /// </summary>
        private Slave GetWebEnrollmentSlave(Business.Model.Slave slave, SlaveType type)
        {
            var mappedSlave = _mappingHelper.Map<Business.Model.Slave, Slave>(slave);

            mappedSlave.Type = type;
            mappedSlave.LastSync = slave.LastSync.ToString("G");

            var gusVersionComparison = _updateServiceBehavior.GetGusVersionComparison(slave.State?.Version);
            if (mappedSlave.State != null)
            {
                mappedSlave.State.GusVersionComparison = _mappingHelper.Map<Common.GusVersionComparison, TelroTo.Web.Model.Web.Slaves.GusVersionComparison>(gusVersionComparison);
            }

            return mappedSlave;
        }

        /// <summary>
        /// Null when the behavior has no results for this identifier; otherwise the results are
        /// converted by GetWebUpdateResults.
        /// </summary>
        public async Task<ProductInstallationResults> GetSlaveUpdateResultsAsync(string uniqueIdentifier)
        {
            var updateResults = await _updateServiceBehavior.GetSlaveUpdateResultsAsync(uniqueIdentifier);

            if (updateResults == null)
            {
                return null;
            }

            return GetWebUpdateResults(updateResults);
        }

        /// <summary>
        /// Returns an empty sequence, not null, when the slave is unknown or has no alerts.
        /// </summary>
        public IEnumerable<Alert> GetSlaveAlerts(string uniqueIdentifier)
        {
            var slave = _updateServiceBehavior.GetSlave(uniqueIdentifier);

            if (slave?.Alerts == null)
            {
                return Enumerable.Empty<Alert>();
            }

            return _mappingHelper.Map<IEnumerable<Business.Model.Alerts.Alert>, IEnumerable<Alert>>(slave.Alerts);
        }

        /// <summary>
        /// Returns "Failed" whenever installation failed or preparation failed, reports Cancelled
        /// as Completed, and gives any other progress its own name. For example, Completed with
        /// preparationFailed true gives "Failed".
        /// </summary>
        private static string GetResultState(Common.InstallationProgress installationResult, bool preparationFailed)
        {
            if (installationResult == Common.InstallationProgress.Failed || preparationFailed)
            {
                return Common.InstallationProgress.Failed.ToString();
            }

            if (installationResult == Common.InstallationProgress.Cancelled)
            {
                return Common.InstallationProgress.Completed.ToString();
            }

            return installationResult.ToString();
        }

        public void UpdateSlaveProducts(SlavesUpdateInformation slavesUpdateInformation)
        {
            var businessSlavesUpdateInformation = _mappingHelper.Map<SlavesUpdateInformation, Business.Model.SlavesUpdateInformation>(slavesUpdateInformation);

            _updateServiceBehavior.UpdateSlaveProducts(businessSlavesUpdateInformation);
        }

        /// <summary>
        /// Warning and error diagnostic alerts are sorted newest first and placed after the
        /// compatibility alerts. The compatibility alerts are requested with a null argument and
        /// keep the behavior's order.
        /// </summary>
        public IEnumerable<Alert> GetWebHomeAlerts()
        {
            var errorAndWarningDiagnosticAlerts = _updateServiceBehavior.GetDiagnosticAlerts(new List<Common.Diagnostics.DiagnosticType>
            {
                Common.Diagnostics.DiagnosticType.Warning,
                Common.Diagnostics.DiagnosticType.Error
            }).OrderByDescending(alert => alert.Timestamp);

            var compatibilityAlerts = _updateServiceBehavior.GetCompatibilityAlerts(null);

            return _mappingHelper.Map<IEnumerable<Business.Model.Alerts.Alert>, IEnumerable<Alert>>(compatibilityAlerts.Concat<Business.Model.Alerts.Alert>(errorAndWarningDiagnosticAlerts));
        }

        public bool AreSlavesInTransitionOrDefault()
        {
            return _updateServiceBehavior.AreSlavesInTransitionOrDefault();
        }

        public IEnumerable<TelroTo.Web.Model.Web.Slaves.SlaveTransition> GetServersTransitionOrDefault()
        {
            var result = _updateServiceBehavior.GetServersTransitionOrDefault();
            return _mappingHelper.Map<IEnumerable<Business.Model.SlaveTransition>, IEnumerable<TelroTo.Web.Model.Web.Slaves.SlaveTransition>>(result);
        }

        public IEnumerable<TelroTo.Web.Model.Web.Slaves.SlaveTransition> GetWorkstationsTransitionOrDefault()
        {
            var result = _updateServiceBehavior.GetWorkstationsTransitionOrDefault();
            return _mappingHelper.Map<IEnumerable<Business.Model.SlaveTransition>, IEnumerable<TelroTo.Web.Model.Web.Slaves.SlaveTransition>>(result);
        }

        /// <summary>
        /// The result is read after the verification attempt. It therefore reflects whatever the
        /// behavior stored, even when VerifySystem threw.
        /// </summary>
        public SystemVerificationResult VerifySystem()
        {
            try
            {
                _updateServiceBehavior.VerifySystem();
            }
            catch
            {
                // System verification failures are allowed to proceed in the UI.
                // The UI expects the service to not break when starting the verification process.
            }

            return GetSystemVerificationResult();
        }

        public SystemVerificationResult GetSystemVerificationResult()
        {
            var verificationResult = _updateServiceBehavior.GetSystemVerificationResult();
            return _mappingHelper.Map<Business.Model.Authentication.UpdateService.SystemVerificationResult, SystemVerificationResult>(verificationResult);
        }

        /// <summary>
        /// Returns one configuration per updatable product type, in GetUpdatableProductTypes order,
        /// each fixed to AlwaysPrompt.
        /// </summary>
        public IEnumerable<Model.Web.Legacy.ProductConfiguration> GetProductConfigurations()
        {
            return GetUpdatableProductTypes().Select(x => new Model.Web.Legacy.ProductConfiguration
            {
                ProductType = _mappingHelper.Map<TelroTo.Web.Model.Web.Products.SupportedProductType, TelroTo.Web.Model.Web.Legacy.SupportedProductType>(x),
                ConfigurationType = Model.Web.Legacy.UpdateConfigurationType.AlwaysPrompt
            });
        }

        public GusInitialization GetGusInitialization()
        {
            var initializationParameters = _updateServiceBehavior.GetGusInitialization();
            return _mappingHelper.Map<Business.Model.Initialization.GusInitialization, GusInitialization>(initializationParameters);
        }

        /// <summary>
        /// Web-settings twin of ApiProxyGetMasterGusParameters, with the same null check and
        /// upper-casing rules.
        /// </summary>
        public Model.Web.Settings.MasterGusParameters ApiMasterGetMasterGusParameters()
        {
            var masterGusParameters = _updateServiceBehavior.GetMasterGusParameters();

            if (masterGusParameters == null)
            {
                return null;
            }

            var masterAddress = _updateServiceBehavior.GetMasterAddress();

            return new Model.Web.Settings.MasterGusParameters
            {
                IsMaster = _updateServiceBehavior.GetGusType() == Common.GusType.Master,
                SecurityCenterDirectory = masterGusParameters.SecurityCenterDirectory,
                MasterConnectionString = string.IsNullOrWhiteSpace(masterAddress) ? string.Empty : masterAddress.ToUpper()
            };
        }

        public void ValidateAllCredentials(Dictionary<int, string> errors)
        {
            _updateServiceBehavior.ValidateAllCredentials(errors);
        }

        public void GetSlaveUpdates()
        {
            _updateServiceBehavior.GetSlaveUpdates();
        }

        /// <summary>
        /// Maps the web update selections to business selections and requests slave updates with
        /// them. SetSlavesUpdateSelection calls this and turns any failure into a 500.
        /// </summary>
        public void GetSlaveUpdates(IEnumerable<Model.Web.Updates.UpdateSelection.SlaveUpdateSelection> slavesUpdateSelection)
        {
            var businessSlavesUpdateSelection =
                _mappingHelper.Map<IEnumerable<Model.Web.Updates.UpdateSelection.SlaveUpdateSelection>,
                    IEnumerable<Business.Model.Updates.SlaveUpdateSelection>>(slavesUpdateSelection);

            _updateServiceBehavior.GetSlaveUpdates(businessSlavesUpdateSelection);
        }

        /// <summary>
        /// A null credentials object or an empty user name returns false without calling the
        /// behavior; otherwise the behavior decides.
        /// </summary>
        public bool IsUserAdmin(DomainUserCredentials domainUserCredentials)
        {
            if (string.IsNullOrEmpty(domainUserCredentials?.UserName))
                return false;
            else
            {
                return _updateServiceBehavior.IsUserAdminOrDefault(domainUserCredentials.UserName, domainUserCredentials.Password);
            }
        }

        public TelroTo.Web.Model.Web.Pages.GusType WebPageGetGusType()
        {
            var gusType = _updateServiceBehavior.GetGusType();
            return _mappingHelper.Map<Common.GusType, TelroTo.Web.Model.Web.Pages.GusType>(gusType);
        }

        /// <summary>
        /// Null when the behavior returns null. Otherwise there is one note per entry, with its key
        /// mapped to the web product type and its value used as the note text.
        /// </summary>
        public IEnumerable<ProductNote> GetProductNotes()
        {
            var productNotes = _updateServiceBehavior.GetProductNotes();

            var webProductnotes = new List<ProductNote>();

            if (productNotes == null)
            {
                return null;
            }

            webProductnotes.AddRange(productNotes.Select(entry => new ProductNote { ProductType = _mappingHelper.Map<Common.GpackItemType, Web.Model.Web.Products.GpackItemType>(entry.Key), Note = entry.Value }));

            return webProductnotes;
        }

        /// <summary>
        /// Each mapped product version gets a friendly release name from its id and version; null
        /// is returned if mapping gives null.
        /// </summary>
        public IEnumerable<ProductVersion> GetProductVersions()
        {
            var products = _updateServiceBehavior.GetUpdatableProducts();

            var productVersions = _mappingHelper.Map<IEnumerable<Business.Model.Products.Product>, IEnumerable<ProductVersion>>(products);

            if (productVersions == null)
            {
                return null;
            }

            foreach (var productVersion in productVersions)
            {
                productVersion.FriendlyVersion = GetProductReleaseFriendlyName(productVersion.ProductId, productVersion.Version);
            }

            return productVersions;
        }

        /// <summary>
        /// The selections are mapped and materialized first because the behavior takes a list; the
        /// warnings are mapped back.
        /// </summary>
        public IEnumerable<ProductWarnings> GetUpdateWarnings(IEnumerable<ProductSelectedUpdate> selectedProducts)
        {
            var businessProducts = _mappingHelper.Map<IEnumerable<ProductSelectedUpdate>, IEnumerable<Business.Model.ProductModels.ProductSelectedUpdate>>(selectedProducts);

            var productWarnings = _updateServiceBehavior.GetUpdateWarnings(businessProducts.ToList());

            return _mappingHelper.Map<IEnumerable<Business.Model.ProductModels.ProductWarnings>, IEnumerable<ProductWarnings>>(productWarnings);
        }

        /// <summary>
        /// Builds the CSV from every slave the behavior holds, with no filter.
        /// </summary>
        public string GetCsvFile()
        {
            var slaves = _updateServiceBehavior.GetSlaves();
            return GetSlavesCsvFile(slaves);
        }

        public DownloadSettings GetDownloadSettings()
        {
            var downloadSettings = _updateServiceBehavior.GetDownloadSettings();
            return _mappingHelper.Map<Business.Model.DownloadSettings, DownloadSettings>(downloadSettings);
        }

        public bool IsBackgroundCheckDisabled()
        {
            return _updateServiceBehavior.IsBackgroundCheckDisabled();
        }

        public bool GetForceDisableBackgroundCheck()
        {
            return _updateServiceBehavior.GetForceDisableBackgroundCheck();
        }

        public bool IsLocalMachineOnly()
        {
            return _updateServiceBehavior.IsLocalMachineOnly();
        }

        public LogSettings GetLogSettings()
        {
            var logSettings = _updateServiceBehavior.GetLogSettings();
            return _mappingHelper.Map<Business.Model.LogSettings, LogSettings>(logSettings);
        }

        public string GetMasterGus()
        {
            return _updateServiceBehavior.GetMasterGus();
        }

        public IEnumerable<PeerConfiguration> GetPeerConfigurations()
        {
            var peerConfigurations = _updateServiceBehavior.GetPeerConfigurations();
            return _mappingHelper.Map<IEnumerable<Business.Model.PeerConfiguration>, IEnumerable<PeerConfiguration>>(peerConfigurations);
        }

        public IEnumerable<ServerAddress> GetServerAddresses()
        {
            var serverAddressList = _updateServiceBehavior.GetServerAddresses();
            return _mappingHelper.Map<IEnumerable<Business.Model.ServerAddress>, IEnumerable<ServerAddress>>(serverAddressList);
        }

        public IEnumerable<SupportedProductType> GetSupportedProductTypes()
        {
            // Every enum value except Plugin, once each (aliases share a value), ordered by the shared
            // product-type comparer, whether or not it is installed.
            return ((SupportedProductType[])Enum.GetValues(typeof(SupportedProductType))).Distinct().Where(x => x != SupportedProductType.Plugin).OrderBy(x => x, new SupportedProductTypeComparer());
        }

        /// <summary>
        /// Returns an empty string when there is no service user or it has no user name.
        /// </summary>
        public string GetGusServiceUsername()
        {
            var serviceUser = _updateServiceBehavior.GetGusServiceUser();
            return serviceUser?.Username ?? string.Empty;
        }

        public Model.Web.Settings.WebProxy GetWebProxy()
        {
            var webProxy = _updateServiceBehavior.GetWebProxy();
            return _mappingHelper.Map<Business.Model.WebProxy, Model.Web.Settings.WebProxy>(webProxy);
        }

        /// <summary>
        /// Goes through GetWebProxy, so the address is read from the mapped web model; empty when
        /// there is no proxy or no address.
        /// </summary>
        public string GetWebProxyAddress()
        {
            var webProxy = GetWebProxy();
            return webProxy?.Address ?? "";
        }

        /// <summary>
        /// Every mapped server address is marked Manual before saving, whatever type the caller
        /// sent, and a null address list is skipped. The behavior's int-keyed error dictionary is
        /// returned.
        /// </summary>
        public Dictionary<int, string> SetConfiguration(GusConfiguration gusConfiguration)
        {
            var configuration = _mappingHelper.Map<GusConfiguration, Business.Model.GusConfiguration>(gusConfiguration);

            foreach (var address in configuration.ServerAddresses ?? Enumerable.Empty<Business.Model.ServerAddress>())
            {
                address.Type = Business.Model.ServerAddressTypes.Manual;
            }

            return _updateServiceBehavior.SetConfiguration(configuration);
        }

        public bool ValidateCurrentPassword(string currentPassword)
        {
            return _updateServiceBehavior.ValidateCurrentPassword(currentPassword);
        }

        public int GetServerAdminPort()
        {
            return _updateServiceBehavior.GetServerAdminPort();
        }

        public void WebUpdateCheckForUpdate()
        {
            RefreshUpdates();
        }

        /// <summary>
        /// Formats with "g", the current culture's short date and short time; "N/A" when no check
        /// has run.
        /// </summary>
        public string GetLastOnlineCheck()
        {
            var lastOnlineCheck = _updateServiceBehavior.GetLastOnlineCheck();
            return lastOnlineCheck?.ToString("g") ?? "N/A";
        }

        /// <summary>
        /// Returns null, not an empty sequence, when the cache holds no updates.
        /// GetCachedProductsAndUpdates checks for that null.
        /// </summary>
        public IEnumerable<CheckForUpdateProductResult> GetCachedLocalUpdates()
        {
            var updates = _updateServiceBehavior.GetCachedUpdates();
            return updates.Any() ? _mappingHelper.Map<IEnumerable<Update>, IEnumerable<CheckForUpdateProductResult>>(updates) : null;
        }

        /// <summary>
        /// Null passes through. Otherwise the result is a deferred projection of each current item,
        /// with its installation state given as the enum name.
        /// </summary>
        public IEnumerable<ProductInstallationState> GetCurrentUpdateItems()
        {
            var updateItems = _updateServiceBehavior.GetCurrentUpdateItems();
            return updateItems?.Select(gpackItem => new ProductInstallationState
            {
                ProductType = _mappingHelper.Map<Common.GpackItemType, Web.Model.Web.Products.GpackItemType>(gpackItem.Type),
                InstallationState = gpackItem.InstallationState.ToString(),
                NewVersion = gpackItem.Version,
                Name = gpackItem.Name,
                ProductId = gpackItem.ProductId
            });
        }

        public ProductInstallationResults GetInstallationResults()
        {
            var updateResults = _updateServiceBehavior.GetLatestInstallationResults();
            return GetWebUpdateResults(updateResults);
        }

        public void LocalGusUpdateRequired()
        {
            _updateServiceBehavior.LocalGusUpdateRequired();
        }

        /// <summary>
        /// Returns the web product types of the items the behavior says need more information. The
        /// projection is deferred.
        /// </summary>
        public IEnumerable<Web.Model.Web.Products.GpackItemType> RequiresAdditionnalInformation(IEnumerable<ProductUpdateInformation> selectedProducts)
        {
            var business = _mappingHelper.Map<IEnumerable<ProductUpdateInformation>, IEnumerable<Business.Model.ProductModels.ProductUpdateInformation>>(selectedProducts);
            return _updateServiceBehavior.RequireAdditionalInformation(business.ToList()).Select(x => _mappingHelper.Map<Common.GpackItemType, Web.Model.Web.Products.GpackItemType>(x.Type));
        }

        /// <summary>
        /// When installing, the additional information of each SecurityCenter, addon or SDK
        /// selection is handed to the behavior one by one, before the request is mapped and
        /// started. Download-only requests skip that step.
        /// </summary>
        public void DownloadAndInstall(ProductUpdateInformations productsToUpdate)
        {
            if (productsToUpdate.Install)
            {
                foreach (var product in productsToUpdate.ProductUpdateInformation)
                {
                    if (product.Type == Web.Model.Web.Products.GpackItemType.SecurityCenter || product.Type == Web.Model.Web.Products.GpackItemType.SecurityCenterAddon || product.Type == Web.Model.Web.Products.GpackItemType.SecurityCenterSdk)
                    {
                        _updateServiceBehavior.UpdateSecurityCenterAdditionalInformation(product.AdditionnalInformation);
                    }
                }
            }

            var business = _mappingHelper.Map<ProductUpdateInformations, Business.Model.ProductModels.ProductUpdateInformations>(productsToUpdate);
            _updateServiceBehavior.DownloadAndInstall(business);
        }

        public string GetGusMachineName()
        {
            return _updateServiceBehavior.GetGusMachineName();
        }

        /// <summary>
        /// Maps the ids of updatable products to the product-type enum, drops Plugin, and orders
        /// the rest with SupportedProductTypeComparer. Unlike GetSupportedProductTypes, it does not
        /// remove duplicates.
        /// </summary>
        public IEnumerable<SupportedProductType> GetUpdatableProductTypes()
        {
            var supportedProductTypes = _updateServiceBehavior.GetUpdatableProducts().Select(x => x.Id);

            return _mappingHelper.Map<IEnumerable<Guid>, IEnumerable<SupportedProductType>>(supportedProductTypes)
                .Where(x => x != SupportedProductType.Plugin)
                .OrderBy(x => x, new SupportedProductTypeComparer());
        }

        /// <summary>
        /// Plugins are updatable products of exact type GenericProduct that are not HiddenFromUI.
        /// Each gets the cached updates with the same ProductId, empty notes and a friendly release
        /// name.
        /// </summary>
        public IEnumerable<LocalProductsAndUpdatesResult> GetPlugins()
        {
            var products = _updateServiceBehavior.GetUpdatableProducts();

            var plugins = products.Where(x => x.GetType() == typeof(GenericProduct) && !((GenericProduct)x).HiddenFromUI);

            var webPluginProducts = _mappingHelper.Map<IEnumerable<Product>, IEnumerable<LocalProductsAndUpdatesResult>>(plugins);

            var updates = _updateServiceBehavior.GetCachedUpdates();

            foreach (var webPluginProduct in webPluginProducts)
            {
                var relatedUpdates = updates.Where(x => x.ProductId == webPluginProduct.ProductId);
                webPluginProduct.Updates = _mappingHelper.Map<IEnumerable<Update>, IEnumerable<CheckForUpdateProductResult>>(relatedUpdates).ToList();
                webPluginProduct.ProductNotes = new List<string>();
                webPluginProduct.FriendlyVersionName = GetProductReleaseFriendlyName(webPluginProduct.ProductId, webPluginProduct.InstalledVersion);
            }

            return webPluginProducts;
        }

        /// <summary>
        /// Builds one synthetic product with the requested id and the lowest version held by the
        /// chosen machines, then asks for valid updates only when the id is whitelisted. Updates is
        /// never null: it is empty when the id is not whitelisted or the call gives null.
        /// </summary>
        public Model.Web.Products.UpdateSelection.Product GetUpdateSelectionProduct(Guid productId, IEnumerable<string> machineIds)
        {
            var products = new List<Business.Model.Products.Product>
            {
                new Business.Model.Products.LantedorProduct
                {
                    Id = productId,
                    Version = GetSlavesMinimumVersionOrDefault(productId, machineIds)
                }
            };

            IEnumerable<Model.Web.Updates.UpdateSelection.Update> updates = Enumerable.Empty<Model.Web.Updates.UpdateSelection.Update>();

            if (_whitelistedProductIdsForUpdateSelection.Contains(productId))
            {
                updates = GetValidUpdates(products, Enumerable.Empty<Business.Model.Products.Product>());
            }

            return new Model.Web.Products.UpdateSelection.Product { Id = productId, Updates = updates?.ToList() ?? new List<Model.Web.Updates.UpdateSelection.Update>() };
        }

        /// <summary>
        /// Considers only slaves in machineIds whose update-service version equals this one. It
        /// collects their products with this id and returns the lowest version, or null if none
        /// match; versions 5.9 and 5.8 give 5.8.
        /// </summary>
        private Version GetSlavesMinimumVersionOrDefault(Guid productId, IEnumerable<string> machineIds)
        {
            return _updateServiceBehavior.GetSlaves(x => machineIds.Contains(x.Id) &&
                                            _updateServiceBehavior.GetGusVersionComparison(x.State?.Version) == Common.GusVersionComparison.Equal)
                                            .SelectMany(x => x.Products.Where(y => y.IdEquals(productId)))
                                            .ToList()
                                            .OrderBy(x => x.Version)
                                            .FirstOrDefault()?.Version;
        }

        /// <summary>
        /// Asks the behavior for valid updates with its third argument set to true, then maps them.
        /// The listed GenericException codes become 409, 400 or 403 with fixed messages; any other
        /// GenericException is rethrown with its stack intact.
        /// </summary>
        private IReadOnlyCollection<Model.Web.Updates.UpdateSelection.Update> GetValidUpdates(IEnumerable<Business.Model.Products.Product> products, IEnumerable<Business.Model.Products.Product> compatibilityProducts)
        {
            try
            {
                var updates = _updateServiceBehavior.GetValidUpdates(products, compatibilityProducts, true)?.ToList();
                return _mappingHelper.Map<IReadOnlyCollection<Update>, IReadOnlyCollection<Model.Web.Updates.UpdateSelection.Update>>(updates);
            }
            catch (GenericException ex)
            {
                var errors = _mappingHelper.Map<IEnumerable<Common.Models.Error<int>>, IEnumerable<Error>>(ex.ResponseErrors);

                if (errors.SingleOrDefault(x => x.ErrorCode == 2) != null) // Invalid Gus State
                {
                    throw new ResponseException("System updates are managed by Lantedor's Support team.", HttpStatusCode.Conflict);
                }

                if (errors.SingleOrDefault(x => x.ErrorCode == 3) != null) // Invalid product list in request
                {
                    throw new ResponseException("Invalid product list", HttpStatusCode.BadRequest);
                }

                if (errors.SingleOrDefault(x => x.ErrorCode == 4) != null) // Invalid Security Center state
                {
                    throw new ResponseException("System is not verified", HttpStatusCode.Forbidden);
                }

                throw;
            }
        }

        /// <summary>
        /// Any failure while storing the selection, of any exception type, becomes a 500 with a
        /// fixed message; the original exception is not included.
        /// </summary>
        public void SetSlavesUpdateSelection(IEnumerable<Model.Web.Updates.UpdateSelection.SlaveUpdateSelection> slavesUpdateSelection)
        {
            try
            {
                GetSlaveUpdates(slavesUpdateSelection);
            }
            catch
            {
                throw new ResponseException("Failed to set slaves update selection", HttpStatusCode.InternalServerError);
            }
        }

        /// <summary>
        /// Builds the legacy product view used by both event handlers: each updatable product is
        /// mapped with its cached updates and a friendly release name. Here updates match by
        /// ProductType, not by ProductId as on the home view.
        /// </summary>
        private LocalProductsAndUpdatesResults GetCachedProductsAndUpdates()
        {
            var updatableProducts = _updateServiceBehavior.GetUpdatableProducts();
            var updates = GetCachedLocalUpdates();
            var productsAndUpdates = new LocalProductsAndUpdatesResults();

            foreach (var product in updatableProducts)
            {
                var productInfo = _mappingHelper.Map<Product, LocalProductsAndUpdatesResult>(product);
                var updatesForProduct = new List<CheckForUpdateProductResult>();
                // GetCachedLocalUpdates returns null for an empty cache, so in that case each
                // product gets an empty update list.
                if (updates != null)
                {
                    if (productInfo.ProductType == GpackItemType.SecurityCenter)
                    {
                        // The SecurityCenter entry collects SecurityCenter, SDK and addon updates;
                        // every other product collects only updates of its own type.
                        updatesForProduct = updates.Where(x => x.ProductType == GpackItemType.SecurityCenter || x.ProductType == GpackItemType.SecurityCenterSdk || x.ProductType == GpackItemType.SecurityCenterAddon).ToList();
                    }
                    else
                    {
                        updatesForProduct = updates.Where(x => x.ProductType == productInfo.ProductType).ToList();
                    }
                }

                productInfo.Updates = updatesForProduct;
                productInfo.FriendlyVersionName = GetProductReleaseFriendlyName(productInfo.ProductId, productInfo.InstalledVersion);
                productsAndUpdates.LocalProductsAndUpdates.Add(productInfo);
            }

            return productsAndUpdates;
        }

        /// <summary>
        /// Background actions run before the check, and if they throw, the check is skipped. Any
        /// failure is swallowed so callers go on to return cached data.
        /// </summary>
        private void RefreshUpdates()
        {
            try
            {
                _updateServiceBehavior.ExecuteBackgroundActions();
                _updateServiceBehavior.CheckForUpdate();
            }
            catch
            {
                //Exception when background action or check for update fail, just continue and return cached information
            }
        }

        /// <summary>
        /// Null for null input. Otherwise there is one result per installation request, holding the
        /// states of its items with names, versions, friendly names and the result state from
        /// GetResultState.
        /// </summary>
        private ProductInstallationResults GetWebUpdateResults(Business.Model.InstallationRequests updateResults)
        {
            if (updateResults == null)
            {
                return null;
            }

            var updateResultsResult = new ProductInstallationResults();
            var updateResultsList = new List<ProductInstallationResult>();
            foreach (var updateResult in updateResults.InstallationRequestsList)
            {
                var gpackResults = updateResult.Items.Items.Select(gpackItem => new ProductInstallationState
                {
                    ProductType = _mappingHelper.Map<Common.GpackItemType, Web.Model.Web.Products.GpackItemType>(gpackItem.Type),
                    Name = gpackItem.Name,
                    InstallationState = gpackItem.InstallationState.ToString(),
                    ResultState = GetResultState(gpackItem.InstallationState, gpackItem.PreparationFailed),
                    ResultDetails = gpackItem.InstallationResultDetail,
                    NewVersion = gpackItem.Version,
                    FriendlyVersion = GetProductReleaseFriendlyName(gpackItem.ProductId, gpackItem.Version),
                    ProductId = gpackItem.ProductId
                }).ToList();

                // Timestamp is formatted with "G" in the current culture; IsDownloadOnly is copied
                // from the request.
                var productInstallationResult = new ProductInstallationResult
                {
                    ProductInstallationStates = gpackResults,
                    Timestamp = updateResult.Timestamp.ToString("G"),
                    IsDownloadOnly = updateResult.IsDownloadOnly
                };

                updateResultsList.Add(productInstallationResult);
            }

            updateResultsResult.ProductInstallationResultsList = updateResultsList;
            return updateResultsResult;
        }

        /// <summary>
        /// Builds one CSV row per slave in parallel, then writes the rows sorted. The SDK, mobile
        /// and control-panel column groups are dropped when no slave has that product.
        /// </summary>
        private string GetSlavesCsvFile(IEnumerable<Business.Model.Slave> slaves)
        {
            var csvRecords = new List<SlaveCsvRecord>();
            // These flags are only ever set to true inside the parallel loop, and are read after
            // it finishes to decide which column groups are written.
            var hasSdk = false;
            var hasMobile = false;
            var hasStreamvaultControlPanel = false;

            Parallel.ForEach(slaves, slave =>
            {
                var record = new SlaveCsvRecord
                {
                    Name = slave.Name,
                    IsServer = IsServer(slave),
                    LastSync = slave.LastSync,
                    ConnectionState = slave.ConnectionState == Business.Model.ConnectionState.Connected ? CommonResources.STE_LABEL_CONNECTED : CommonResources.STE_LABEL_DISCONNECTED
                };
                foreach (var product in slave.Products)
                {
                    var displayVersion = _updateServiceBehavior.GetProductRelease(product.Id, product.Version)?.Name ?? string.Empty;
                    // The display name is the release name for that product version, or empty when
                    // the behavior knows no release.
                    if (product.Id == ProductIds.SecurityCenter)
                    {
                        record.SecurityCenterActualVersionBuildNumber = product.Version?.ToString();
                        record.SecurityCenterActualVersionFriendlyName = displayVersion;

                        var scProduct = product as SecurityCenter;
                        var scFeatures = scProduct?.InstalledFeatures;
                        if (scFeatures != null)
                        {
                            // Installed features are joined with ", " into one cell, so features A
                            // and B give "A, B".
                            record.InstalledFeatures = string.Join(", ", scFeatures);
                        }
                    }
                    else if (product.Id == ProductIds.SecurityCenterSdk)
                    {
                        record.SecurityCenterSdkActualVersionBuildNumber = product.Version?.ToString();
                        record.SecurityCenterSdkActualVersionFriendlyName = displayVersion;
                        hasSdk = true;
                    }
                    else if (product.Id == ProductIds.SecurityCenterMobile)
                    {
                        record.SecurityCenterMobileActualVersionBuildNumber = product.Version?.ToString();
                        record.SecurityCenterMobileActualVersionFriendlyName = displayVersion;
                        hasMobile = true;
                    }
                    else if (product.Id == ProductIds.StreamvaultControlPanel)
                    {
                        record.StreamvaultControlPanelActualVersionBuildNumber = product.Version?.ToString();
                        record.StreamvaultControlPanelActualVersionFriendlyName = displayVersion;
                        hasStreamvaultControlPanel = true;
                    }
                }

                foreach (var update in slave.Updates)
                {
                    // Update columns are set per update type. Service and client updates both fill
                    // the SecurityCenter columns, so a later one in the list overwrites an earlier
                    // one; other types are ignored here.
                    switch (update.Type)
                    {
                        case Business.Model.Updates.UpdateType.SecurityCenterService:
                        case Business.Model.Updates.UpdateType.SecurityCenterClient:
                            record.SecurityCenterUpdateVersionBuildNumber = update.Version?.ToString();
                            record.SecurityCenterUpdateVersionFriendlyName = update.DisplayName;
                            break;
                        case Business.Model.Updates.UpdateType.SecurityCenterSdk:
                            record.SecurityCenterSdkUpdateVersionBuildNumber = update.Version?.ToString();
                            record.SecurityCenterSdkUpdateVersionFriendlyName = update.DisplayName;
                            break;
                        case Business.Model.Updates.UpdateType.SecurityCenterMobile:
                            record.SecurityCenterMobileUpdateVersionBuildNumber = update.Version?.ToString();
                            record.SecurityCenterMobileUpdateVersionFriendlyName = update.DisplayName;
                            break;
                        case Business.Model.Updates.UpdateType.StreamvaultControlPanel:
                            record.StreamvaultControlPanelUpdateVersionBuildNumber = update.Version?.ToString();
                            record.StreamvaultControlPanelUpdateVersionFriendlyName = update.DisplayName;
                            break;
                    }
                }

                // For the update-service and availability-monitor products, the cell holds the
                // up-to-date text when no matching update exists, and the update's version
                // otherwise.
                if (slave.Products.Exists(p => p.Id == ProductIds.LantedorUpdateService))
                {
                    if (slave.Updates.FirstOrDefault(u => u.Type == Business.Model.Updates.UpdateType.LantedorUpdateService) == null)
                    {
                        record.LantedorUpdateServiceUpdate = CommonResources.STE_UP_TO_DATE;
                    }
                    else
                    {
                        record.LantedorUpdateServiceUpdate = slave.Updates.FirstOrDefault(u => u.Type == Business.Model.Updates.UpdateType.LantedorUpdateService)?.Version?.ToString();
                    }
                }

                if (slave.Products.Exists(p => p.Id == ProductIds.SystemAvailabilityMonitor))
                {
                    if (slave.Updates.FirstOrDefault(u => u.Type == Business.Model.Updates.UpdateType.SystemAvailabilityMonitor) == null)
                    {
                        record.SystemAvailabilityMonitorUpdate = CommonResources.STE_UP_TO_DATE;
                    }
                    else
                    {
                        record.SystemAvailabilityMonitorUpdate = slave.Updates.FirstOrDefault(u => u.Type == Business.Model.Updates.UpdateType.SystemAvailabilityMonitor)?.Version?.ToString();
                    }
                }

                // The Windows cell shows not-available when the product has no ReleaseId.
                // Otherwise it shows up to date, or the pending update's Name rather than its
                // version.
                if (slave.Products.Exists(p => p.Id == ProductIds.Windows))
                {
                    var windowsProduct = slave.Products.FirstOrDefault(p => p.Id == ProductIds.Windows) as Windows;
                    if (string.IsNullOrWhiteSpace(windowsProduct.ReleaseId))
                    {
                        record.WindowsUpdate = CommonResources.STE_NOT_AVAILABLE;
                    }
                    else
                    {
                        if (slave.Updates.FirstOrDefault(u => u.Type == Business.Model.Updates.UpdateType.Windows) == null)
                        {
                            record.WindowsUpdate = CommonResources.STE_UP_TO_DATE;
                        }
                        else
                        {
                            record.WindowsUpdate = slave.Updates.FirstOrDefault(u => u.Type == Business.Model.Updates.UpdateType.Windows)?.Name;
                        }
                    }
                }

                // List<T>.Add is not thread-safe, so the adds from parallel iterations are
                // serialized by locking on the list itself.
                lock (csvRecords)
                {
                    csvRecords.Add(record);
                }
            });

            // Parallel iterations add rows in no fixed order. Sorting with the record type's own
            // comparison sets the output order regardless of thread timing.
            csvRecords.Sort();

            var csvString = new StringBuilder();

            using (var sw = new StringWriter(csvString))
            {
                using (var csv = new CsvWriter(sw))
                {
                    // The class map is registered first because the Ignore calls below act on the
                    // member maps it creates.
                    csv.Configuration.RegisterClassMap<SlaveCsvRecordMap>();

                    if (!hasSdk)
                    {
                        // Member maps are chosen by substring of the member name, so every
                        // property whose name contains "SecurityCenterSdk" is dropped, both the
                        // version and the friendly-name columns.
                        foreach (var csvRecord in csv.Configuration.Maps[typeof(SlaveCsvRecord)].MemberMaps.Where(m => m.Data.Member.Name.Contains("SecurityCenterSdk")))
                        {
                            csvRecord.Ignore();
                        }
                    }

                    if (!hasMobile)
                    {
                        foreach (var csvRecord in csv.Configuration.Maps[typeof(SlaveCsvRecord)].MemberMaps.Where(m => m.Data.Member.Name.Contains("SecurityCenterMobile")))
                        {
                            csvRecord.Ignore();
                        }
                    }

                    if (!hasStreamvaultControlPanel)
                    {
                        foreach (var csvRecord in csv.Configuration.Maps[typeof(SlaveCsvRecord)].MemberMaps.Where(m => m.Data.Member.Name.Contains("StreamvaultControlPanel")))
                        {
                            csvRecord.Ignore();
                        }
                    }

                    // Headers and rows are written only for the member maps that were not ignored.
                    csv.WriteRecords(csvRecords);
                }
            }

            return csvString.ToString();
        }

        /// <summary>
        /// Looks up the release for this product version and lets VersionHelper turn its name, or
        /// null when the release is unknown, into the friendly string.
        /// </summary>
        private string GetProductReleaseFriendlyName(Guid productId, Version version)
        {
            return VersionHelper.GetProductReleaseFriendlyName(_updateServiceBehavior.GetProductRelease(productId, version)?.Name);
        }
    }
}
