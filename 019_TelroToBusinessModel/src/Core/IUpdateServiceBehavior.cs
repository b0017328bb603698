/*
 * Declares everything callers may ask of the update service, grouped into startup, authentication,
 * GUS state, peer downloads, settings, slaves, test hooks, and products and updates. Only
 * AutoOnlineCheck, GetCertificates and GetSlaveUpdateResultsAsync return tasks; every other method
 * returns its result directly. Queued downloads and update downloads or installations hand back a
 * Guid, the type their lookup methods take. Refused requests surface as the exceptions noted on
 * members, such as GenericException, whose ResponseErrors is never null because its constructor
 * swaps null for an empty sequence.
 */
using System;
using System.Collections.Generic;
using System.Security.Claims;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using TelroTo.Business.Model;
using TelroTo.Business.Model.Alerts;
using TelroTo.Business.Model.Authentication.UpdateService;
using TelroTo.Business.Model.Callbacks;
using TelroTo.Business.Model.Certificates;
using TelroTo.Business.Model.DownloadRequests;
using TelroTo.Business.Model.Initialization;
using TelroTo.Business.Model.Items;
using TelroTo.Business.Model.Notifications;
using TelroTo.Business.Model.ProductModels;
using TelroTo.Business.Model.ProductReleases;
using TelroTo.Business.Model.Products;
using TelroTo.Business.Model.Recruitment;
using TelroTo.Business.Model.SignalR;
using TelroTo.Business.Model.Updates;
using TelroTo.Common;
using TelroTo.Common.Diagnostics;
using ClientCertificateAuthenticationRequest = TelroTo.Core.Models.ClientCertificateAuthenticationRequest;

namespace TelroTo.Core
{
    /// <summary>
    /// The update service as the web proxy sees it: this machine, its products and updates, its
    /// settings, and, on the master, its slaves.
    /// </summary>
    public interface IUpdateServiceBehavior
    {
        #region Events

        /// <summary>
        /// Raised when the legacy clients need the local products and updates.
        /// </summary>
        event EventHandler GetLocalProductsAndUpdates;

        /// <summary>
        /// Raised when the legacy clients need the products.
        /// </summary>
        event EventHandler SendProducts;

        #endregion

        #region Startup

        /// <summary>
        /// Seconds to wait before the first automatic online check.
        /// </summary>
        int FirstCheckWaitTime { get; }

        /// <summary>
        /// Seconds to wait before the first automatic enrollment.
        /// </summary>
        int FirstEnrollWaitTime { get; }

        Task<bool> AutoOnlineCheck();

        void AutoEnroll();

        void ExecuteBackgroundActions();

        /// <summary>
        /// The GUS certificate is handled here as a thumbprint string, not as an X509Certificate2
        /// as in UpdateSlaveCertificate.
        /// </summary>
        void SaveGusCertificateThumbprint(string thumbprint);

        string GetGusCertificateThumbprint();

        string GetDownloadFolder();

        #endregion

        #region Authentication

        /// <summary>
        /// The request type is the Core.Models one aliased above, carrying a GUS id and its X509
        /// client certificate; every Authenticate overload yields a ClaimsIdentity.
        /// </summary>
        ClaimsIdentity Authenticate(ClientCertificateAuthenticationRequest request);

        ClaimsIdentity Authenticate(string userName, string password);

        /// <summary>
        /// Adds a debug API key string to the user name and password overload.
        /// </summary>
        ClaimsIdentity Authenticate(string userName, string password, string debugApiKey);

        /// <summary>
        /// Throws ScGusIntegrationDisabledException when the Security Center integration is
        /// disabled.
        /// </summary>
        ClaimsIdentity Authenticate(string securityCenterWebToken);

        bool PasswordInitializationRequired();

        /// <summary>
        /// ChangePassword carries only the current and new password, with no confirmation field.
        /// </summary>
        void ChangeGusPassword(ChangePassword changePassword);

        bool ValidateCurrentPassword(string currentPassword);

        /// <summary>
        /// Takes an int-to-string errors dictionary from the caller instead of returning one;
        /// SetConfiguration returns a dictionary of the same shape.
        /// </summary>
        void ValidateAllCredentials(Dictionary<int, string> errors);

        bool IsUserAdminOrDefault(string userName, string password);

        #endregion

        #region Gus

        MasterGusParameters GetMasterGusParameters();

        WebProxy GetActiveProxy();

        IEnumerable<PeerConfiguration> GetPeerConfigurations();

        void RaiseGusState();

        void RaiseProducts();

        bool IsPreviouslyEnrolledOrDefault(string gusId);

        GusType GetGusType();

        GusState GetGusState();

        GusVersionComparison GetGusVersionComparison(Version version);

        GusInitialization GetGusInitialization();

        string GetMasterAddress();

        string GetMasterGus();

        string GetGusMachineName();

        int GetServerAdminPort();

        IEnumerable<Notification> GetNotifications();

        IEnumerable<DiagnosticEntry> GetDiagnostics();

        /// <summary>
        /// Diagnostic alerts are filtered by DiagnosticType; compatibility alerts, next, by
        /// AlertLevel, where Critical and Error are both 1, so either name is the same value in the
        /// filter list.
        /// </summary>
        IEnumerable<DiagnosticAlert> GetDiagnosticAlerts(IEnumerable<DiagnosticType> diagnosticTypes);

        /// <summary>
        /// A null list of levels gives the alerts of every level.
        /// </summary>
        IEnumerable<CompatibilityAlert> GetCompatibilityAlerts(IEnumerable<AlertLevel> alertLevels);

        void VerifySystem();

        SystemVerificationResult GetSystemVerificationResult();

        /// <summary>
        /// Returns DateTime?, so callers must handle null, as with GetLastOnlineCheck below.
        /// </summary>
        DateTime? GetLatestSuccessfulLicenseRefresh();

        DateTime? GetLastOnlineCheck();

        void ScInstallationComplete();

        void ScInstallationComplete(ScInstallationArguments arguments);

        void SoftwareInstallationCompleted(SoftwareInstallationArguments arguments);

        MasterGusEndpoints GetMasterGusEndpoints(Uri requestUri);

        #endregion

        #region Peers and downloads

        void DownloadGpackItemForPeer(GpackItemAndRegexWrapper item);

        bool HasInternet();

        bool HasDiskSpace(string fileUrl);

        /// <summary>
        /// CurrentDownloadInfo wraps a GpackItem with only its download URL and gpack id set.
        /// </summary>
        CurrentDownloadInfo GetCurrentDownloadInformation();

        /// <summary>
        /// A nullable Guid, unlike the non-nullable Guid that QueueDownloadRequest returns.
        /// </summary>
        Guid? GetLegacyDownloadToken();

        /// <summary>
        /// Throws GenericException with the error codes of the refused request.
        /// </summary>
        Guid QueueDownloadRequest(DownloadRequest downloadRequest);

        /// <summary>
        /// Both lookups key on Guid, the type of DownloadRequest.Id.
        /// </summary>
        DownloadRequest GetDownloadRequest(Guid id);

        string GetDownloadFilePath(Guid id);

        #endregion

        #region Settings

        Settings GetSettings();

        /// <summary>
        /// Throws ValidationException for a refused setting.
        /// </summary>
        Settings SaveSettings(Settings settings);

        ServiceUser GetServiceUser();

        ServiceUser SaveServiceUser(NewServiceUser serviceUser);

        bool DeleteServiceUser();

        GusServiceUserCredentials GetGusServiceUser();

        DownloadSettings GetDownloadSettings();

        LogSettings GetLogSettings();

        IEnumerable<ServerAddress> GetServerAddresses();

        bool IsBackgroundCheckDisabled();

        bool GetForceDisableBackgroundCheck();

        bool IsLocalMachineOnly();

        WebProxy GetWebProxy();

        Dictionary<int, string> SetConfiguration(GusConfiguration gusConfiguration);

        #endregion

        #region Slaves

        SlaveEnrollmentState EnrollSlave(SlaveEnrollmentRequest slaveEnrollmentRequest);

        /// <summary>
        /// Takes the certificate itself, while ReplaceSlaveCertificate takes only a SHA-256
        /// thumbprint string; GetSlavePinnedCertificate returns a PinnedCertificate holding both
        /// forms.
        /// </summary>
        bool UpdateSlaveCertificate(string slaveId, X509Certificate2 certificate);

        Slave GetSlave(string slaveId);

        /// <summary>
        /// The filter is optional and defaults to null, as with GetCachedUpdates, whereas
        /// GetProducts requires one.
        /// </summary>
        IEnumerable<Slave> GetSlaves(Func<Slave, bool> filter = null);

        void SetSlaveGusState(string gusId, GusState gusState);

        void SetSlaveProducts(string gusId, List<Product> products);

        void SetSlaveUpdates(string gusId, List<Update> updates);

        void SetSlaveAlerts(string gusId, List<Alert> alerts);

        /// <summary>
        /// AsyncCallback here is the generic class of Model.Callbacks, not the System.AsyncCallback
        /// delegate; its payload is InstallationRequests.
        /// </summary>
        void SetSlaveUpdateResults(AsyncCallback<InstallationRequests> updateResults);

        bool ApproveSlave(string slaveId);

        bool RejectSlave(string slaveId);

        bool DeleteSlave(string slaveId);

        bool ReplaceSlaveCertificate(string slaveId, string certificateThumbprint256);

        PinnedCertificate GetSlavePinnedCertificate(string slaveId);

        Session GetSession(string slaveId);

        /// <summary>
        /// Throws GenericException with the RecruitmentErrorCodes of the failure.
        /// </summary>
        void Recruit(MasterRecruitmentRequest masterRecruitmentRequest);

        /// <summary>
        /// Throws GenericException with the RecruitmentErrorCodes of the failure.
        /// </summary>
        void Recruit(RecruitmentRequest recruitmentRequest);

        Task<IEnumerable<CertificateResult>> GetCertificates(CertificatesRequest certificatesRequest);

        /// <summary>
        /// Slave results come back as a Task, unlike GetLatestInstallationResults, which returns
        /// InstallationRequests directly.
        /// </summary>
        Task<InstallationRequests> GetSlaveUpdateResultsAsync(string slaveId);

        void UpdateSlaveProducts(SlavesUpdateInformation slavesUpdateInformation);

        /// <summary>
        /// Overloaded: with no argument, or with a sequence of SlaveUpdateSelection entries.
        /// </summary>
        void GetSlaveUpdates();

        void GetSlaveUpdates(IEnumerable<SlaveUpdateSelection> slavesUpdateSelection);

        bool AreSlavesInTransitionOrDefault();

        IEnumerable<SlaveTransition> GetServersTransitionOrDefault();

        IEnumerable<SlaveTransition> GetWorkstationsTransitionOrDefault();

        #endregion

        #region Test

        /// <summary>
        /// Every member of this region takes a string token.
        /// </summary>
        bool DisableInternet(string token);

        bool EnableInternet(string token);

        bool DeleteGpackFolder(string token);

        /// <summary>
        /// UpdateServiceState.Ok is an alias of Idle (1), so a returned Ok and Idle are the same
        /// value and cannot be told apart.
        /// </summary>
        UpdateServiceState GetUpdateServiceState(string token);

        bool IsCheckForUpdateTokenValid(string token);

        #endregion

        #region Products and updates

        /// <summary>
        /// Throws CustomException when the check cannot run.
        /// </summary>
        IEnumerable<Update> CheckForUpdate();

        IEnumerable<Product> GetProducts(Func<Product, bool> filter);

        Product GetProduct(Guid id);

        IEnumerable<Product> GetUpdatableProducts();

        IEnumerable<Update> GetCachedUpdates(Func<Update, bool> filter = null);

        /// <summary>
        /// Throws GenericException with the error codes of the refused request.
        /// </summary>
        IEnumerable<Update> GetValidUpdates(IEnumerable<Product> products, IEnumerable<Product> compatibilityProducts, bool includePrerequisites);

        /// <summary>
        /// Both start methods take gpack ids as an int array, the type of Gpack.GpackId.
        /// </summary>
        Guid StartUpdateDownloads(int[] gpackIds);

        Guid StartUpdateInstallations(int[] gpackIds);

        UpdateRequest GetUpdateRequest(Guid id);

        ProductRelease GetProductRelease(Guid productId, Version version);

        /// <summary>
        /// Keyed by GpackItemType, so there is at most one note string per item type.
        /// </summary>
        IDictionary<GpackItemType, string> GetProductNotes();

        IEnumerable<ProductWarnings> GetUpdateWarnings(List<ProductSelectedUpdate> selectedProducts);

        IEnumerable<GpackItem> GetCurrentUpdateItems();

        InstallationRequests GetLatestInstallationResults();

        void LocalGusUpdateRequired();

        /// <summary>
        /// The selected products that need more information before they can be installed.
        /// </summary>
        IEnumerable<ProductUpdateInformation> RequireAdditionalInformation(List<ProductUpdateInformation> selectedProducts);

        /// <summary>
        /// The additional information is a string-to-string dictionary.
        /// </summary>
        void UpdateSecurityCenterAdditionalInformation(Dictionary<string, string> additionalInformation);

        void DownloadAndInstall(ProductUpdateInformations productsToUpdate);

        /// <summary>
        /// Both legacy send methods take the same LocalProductsAndUpdatesResults type.
        /// </summary>
        void SendLegacyProductsAndUpdates(LocalProductsAndUpdatesResults localProductsAndUpdates);

        void SendLegacyProducts(LocalProductsAndUpdatesResults localProductsAndUpdates);

        #endregion
    }
}
