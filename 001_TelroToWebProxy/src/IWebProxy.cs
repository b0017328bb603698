/*
 * Declares the contract through which the proxy layer exposes GUS operations: authentication,
 * slave enrollment and state, product and update queries, downloads, installations, settings,
 * setup checks and test hooks. Several operations come in V1 and V2 forms that take same-named
 * model types from different namespaces. Because this namespace sits inside TelroTo.Web, a
 * qualified name such as Model.Api.V1 resolves to TelroTo.Web.Model.Api.V1, and members use this
 * to choose between clashing types. Only AutoOnlineCheck, GetCertificates and
 * GetSlaveUpdateResultsAsync return a Task; every other member is synchronous.
 */
using System;
using System.Collections.Generic;
using System.Security.Claims;
using System.Threading.Tasks;
using TelroTo.Web.Model.Api;
using TelroTo.Web.Model.Api.V1.Diagnostics;
using TelroTo.Web.Model.Api.V1.Notifications;
using TelroTo.Web.Model.Api.V1.Proxy;
using TelroTo.Web.Model.Api.V1.SecurityCenter.Client;
using TelroTo.Web.Model.Api.V1.SecurityCenter.Installer;
using TelroTo.Web.Model.Api.V1.SecurityCenterAddons.Installer;
using TelroTo.Web.Model.Api.V1.Settings.Password;
using TelroTo.Web.Model.Api.V1.Slaves.Enrollments;
using TelroTo.Web.Model.Api.V1.Slaves.Products;
using TelroTo.Web.Model.Api.V1.Slaves.Recruitments;
using TelroTo.Web.Model.Api.V1.Slaves.States;
using TelroTo.Web.Model.Api.V1.Slaves.Updates;
using TelroTo.Web.Model.Api.V1.Slaves.UpdateResults;
using TelroTo.Web.Model.Api.V1.Test;
using TelroTo.Web.Model.Api.V2.Notifications;
using TelroTo.Web.Model.Api.V2.Queries;
using TelroTo.Web.Model.Api.V1.Authentication;
using TelroTo.Web.Model.Api.V1.DownloadRequests;
using TelroTo.Web.Model.Api.V2.Slaves.Alerts;
using TelroTo.Web.Model.Api.V2.Slaves.Products;
using TelroTo.Web.Model.Api.V2.Slaves.Updates;
using TelroTo.Web.Model.Api.V2.Slaves.UpdateResults;
using TelroTo.Web.Model.Api.V2.SecurityCenter.Installer;
using TelroTo.Web.Model.Web.Alerts;
using TelroTo.Web.Model.Web.Authentication;
using TelroTo.Web.Model.Web.Initialization;
using TelroTo.Web.Model.Web.Legacy;
using TelroTo.Web.Model.Web.Pages;
using TelroTo.Web.Model.Web.Products;
using TelroTo.Web.Model.Web.Recruitments;
using TelroTo.Web.Model.Web.Settings;
using TelroTo.Web.Model.Web.Slaves;
using TelroTo.Web.Model.Web.Updates;
using TelroTo.Web.Model.Web.Updates.UpdateSelection;
using DomainUserCredentials = TelroTo.Web.Model.Web.Settings.DomainUserCredentials;
using GpackItemType = TelroTo.Web.Model.Web.Products.GpackItemType;
using GusState = TelroTo.Web.Model.Api.V1.Slaves.States.GusState;
using RecruitmentRequest = TelroTo.Web.Model.Web.Recruitments.RecruitmentRequest;
using RecruitmentResultTypes = TelroTo.Web.Model.Web.Recruitments.RecruitmentResultTypes;
using SecurityCenterUpdate = TelroTo.Web.Model.Api.V1.SecurityCenter.Client.SecurityCenterUpdate;
using SlaveEnrollmentState = TelroTo.Web.Model.Api.V1.Slaves.Enrollments.SlaveEnrollmentState;
using SupportedProductType = TelroTo.Web.Model.Web.Products.SupportedProductType;
using UpdateServiceState = TelroTo.Web.Model.Api.V1.Test.UpdateServiceState;

namespace TelroTo.Web.Proxy
{
    /// <summary>
    /// The using aliases above are looked up before types from imported namespaces. An unqualified
    /// GusState, SupportedProductType, RecruitmentRequest or similar aliased name in this interface
    /// therefore means the aliased type.
    /// </summary>
    public interface IWebProxy
    {
        /// <summary>
        /// Returns a Task, unlike its neighbours, so callers must await or otherwise observe it to
        /// get the bool and any exception.
        /// </summary>
        Task<bool> AutoOnlineCheck();

        int GetFirstCheckWaitTime();

        void AutoEnroll();

        int GetFirstEnrollWaitTime();

        void SaveGusCertificateThumbprint(string thumbprint);

        bool UseMainAsProxy();

        Uri GetActiveProxyUri();

        IEnumerable<string> GetProxyHostNames();

        int GetMaxRequestForwards();

        string GetGusCertificateThumbprint();

        string GetDownloadFolder();
        /// <summary>
        /// Overload resolution picks the Authenticate form by argument count and types. One string
        /// reaches the web-token form, two reach the user-name and password form, and three reach
        /// the form that also takes a debug API key.
        /// </summary>
        ClaimsIdentity Authenticate(ClientCertificateAuthenticationRequest request);
        ClaimsIdentity Authenticate(string userName, string password);
        ClaimsIdentity Authenticate(string securityCenterWebToken);
        ClaimsIdentity Authenticate(string userName, string password, string debugApiKey);
        bool PasswordInitializationRequired();
        bool IsScGusIntegrationDisabled();
        bool UseMainGusAsProxy();
        void RaiseGusState();
        void RaiseProducts();
        bool IsPreviouslyEnrolledOrDefault(string gusId);
        GusInformation GetGusInformation();

        #region API

        /// <summary>
        /// The two GetNotifications overloads return different Notification types, V1 with no
        /// arguments and V2 filtered by a query. The parameter list alone tells them apart, because
        /// C# cannot overload on return type.
        /// </summary>
        IEnumerable<Model.Api.V1.Notifications.Notification> GetNotifications();

        IEnumerable<Model.Api.V2.Notifications.Notification> GetNotifications(QueryNotification query);

        IEnumerable<Diagnostic> GetDiagnostics();

        void DownloadGpackItemForPeer(GpackItemAndRegexWrapper item);

        bool HasInternet();

        bool HasDiskSpace(string fileUrl);

        CurrentDownloadInfo GetCurrentDownloadInformation();

        string GetLegacyDownloadToken();

        /// <summary>
        /// Parameterless members that return different same-named types need distinct names,
        /// because C# cannot overload on return type alone. Examples are GusType here and in
        /// Model.Web.Pages, and MasterGusParameters here and in Model.Web.Settings. Hence the
        /// ApiProxy, WebPage and ApiMaster prefixes.
        /// </summary>
        Model.Api.V1.Proxy.GusType ApiProxyGetGusType();

        Model.Api.V1.Proxy.MasterGusParameters ApiProxyGetMasterGusParameters();

        /// <summary>
        /// This overload takes a proxy download entry plus a sequence of GUS route ids. The
        /// migration-region overload takes a different DownloadRequestEntry type with no routes.
        /// Both return a Guid, the same type that GetProxyDownloadRequest and GetApiDownloadRequest
        /// take.
        /// </summary>
        Guid QueueApiDownloadRequest(Model.Api.V1.Proxy.DownloadRequestEntry downloadRequestEntry,
            IEnumerable<string> gusRouteIds);

        Model.Api.V1.Proxy.DownloadRequest GetProxyDownloadRequest(Guid downloadRequestId);

        string GetLatestSuccessfulLicenseRefresh();

        SecurityCenterUpdate GetSecurityCenterCurrentUpdateVersion();

        void ScInstallationComplete();
        
        /// <summary>
        /// ScInstallationComplete comes in three forms: no arguments, V1 arguments or V2 arguments.
        /// The V1 and V2 argument types share the name ScInstallationArguments, so each is written
        /// fully qualified to select its overload.
        /// </summary>
        void ScInstallationComplete(Model.Api.V1.SecurityCenter.Installer.ScInstallationArguments arguments);

        /* V2 */
        void ScInstallationComplete(Model.Api.V2.SecurityCenter.Installer.ScInstallationArguments arguments);

        MasterGusEndpoints GetMasterGusEndpoints(Uri requestUri);

        Model.Api.Settings GetSettings();

        Model.Api.Settings SaveSettings(Model.Api.Settings settings);

        ServiceUser GetServiceUser();

        ServiceUser SaveServiceUser(NewServiceUser serviceUser);

        bool DeleteServiceUser();

        void SoftwareInstallationCompleted(SoftwareInstallationArguments arguments);

        #endregion

        #region Slaves Enrollments

        IEnumerable<string> ChangeGusPassword(ChangePassword changePassword);

        SlaveEnrollmentState EnrollSlave(SlaveEnrollmentRequest slaveEnrollmentRequest);

        bool UpdateSlaveCertificate(string slaveId, SlaveCertificate slaveCertificate);
        #endregion

        #region Slaves States
        /// <summary>
        /// Slave state setters are keyed by a gusId string, except SetSlaveUpdateResults, which is
        /// keyed by a callback Guid.
        /// </summary>
        void SetSlaveGusState(string gusId, GusState gusState);

        void SetSlaveProducts(string gusId, IEnumerable<Model.Api.V1.Slaves.Products.Product> products);

        void SetSlaveUpdates(string gusId, IEnumerable<Model.Api.V1.Slaves.Updates.Update> updates);

        void SetSlaveUpdateResults(Guid callbackId, IEnumerable<Model.Api.V1.Slaves.UpdateResults.UpdateResult> updateResults);
        #endregion

        #region Slaves Recruitments

        /* V1 */
        void Recruit(MasterRecruitmentRequest masterRecruitmentRequest);

        /* V2 */
        void SetSlaveProducts(string gusId, IEnumerable<Model.Api.V2.Slaves.Products.Product> products);
        /// <summary>
        /// The V2 setters have the same first parameter as the V1 ones, so only the static element
        /// type of the passed sequence chooses the version. A null literal or a sequence typed with
        /// another element type will not resolve to either overload.
        /// </summary>
        void SetSlaveUpdates(string gusId, IEnumerable<Model.Api.V2.Slaves.Updates.Update> updates);
        void SetSlaveUpdateResults(Guid callbackId, IEnumerable<Model.Api.V2.Slaves.UpdateResults.UpdateResult> updateResults);
        void SetSlaveAlerts(string gusId, IEnumerable<Model.Api.V2.Slaves.Alerts.Alert> alerts);

        #endregion

        #region Test
        bool DisableInternet(string token);

        bool EnableInternet(string token);

        bool DeleteGpackFolder(string token);

        UpdateServiceState GetServiceState(string token);

        /// <summary>
        /// Returns the Test CheckForUpdateProductResult, a different type from the
        /// Model.Web.Updates one returned by GetCachedLocalUpdates, so the two results are not
        /// interchangeable.
        /// </summary>
        IEnumerable<Model.Api.V1.Test.CheckForUpdateProductResult> CheckForUpdate(string token);
        #endregion

        #region GUS

        #region Products

        /// <summary>
        /// Uses Model.Api.Product, which is distinct from the V1 and V2 slave Product types and
        /// from the UpdateSelection Product returned by GetUpdateSelectionProduct.
        /// </summary>
        IEnumerable<Model.Api.Product> GetProducts(ProductQuery query);

        Model.Api.Product GetProduct(System.Guid id);

        IEnumerable<ProductUpdate> GetUpdates(ProductUpdateQuery query);

        /// <summary>
        /// Updates are looked up by an int gpack id, while products are looked up by a Guid.
        /// </summary>
        ProductUpdate GetUpdate(int gpackId);

        void RefreshProductUpdates();

        #endregion

        #region Downloads

        /// <summary>
        /// DownloadUpdates and InstallUpdates each return a Guid, the same type as the id taken by
        /// GetDownloadRequest and GetInstallationRequest respectively.
        /// </summary>
        System.Guid DownloadUpdates(DownloadUpdates downloadUpdates);

        Model.Api.DownloadRequest GetDownloadRequest(System.Guid id);

        #endregion

        #region Installations

        System.Guid InstallUpdates(InstallUpdates installUpdates);

        InstallationRequest GetInstallationRequest(System.Guid id);

        #endregion
        #endregion

        #region API Migration

        /* V1: Updates and Downloads */
        void ApiUpdateCheckForUpdate();
        /// <summary>
        /// Unlike the proxy overload, this overload takes no route ids, and it returns the Guid
        /// type that GetApiDownloadRequest takes.
        /// </summary>
        System.Guid QueueApiDownloadRequest(Model.Api.V1.DownloadRequests.DownloadRequestEntry downloadRequestEntry);

        Model.Api.V1.DownloadRequests.DownloadRequest GetApiDownloadRequest(Guid downloadRequestId);
        
        #endregion

        #region Web

        #region Gus

        /// <summary>
        /// Enrollment listings are split into servers and workstations, both of type Slave. The
        /// approve, reject, delete and certificate-replace members report their outcome only as a
        /// bool.
        /// </summary>
        IEnumerable<Slave> GetWebEnrollmentsServers();

        IEnumerable<Slave> GetWebEnrollmentsWorkstations();

        bool ApproveSlave(string slaveId);

        bool RejectSlave(string slaveId);

        bool DeleteSlave(string slaveId);

        bool ReplaceSlaveCertificate(string slaveId, string certificateThumbprint256);

        SlaveEnrollmentDetails GetSlaveEnrollmentDetails(string slaveId);

        int GetPendingMachinesCount();

        Session GetSession(string slaveId);

        string GetGusMachineName();

        /// <summary>
        /// Unlike the V1 Recruit, which returns nothing, this overload returns a result kind paired
        /// with a string. Its RecruitmentRequest is the web model type fixed by the alias.
        /// </summary>
        KeyValuePair<RecruitmentResultTypes, string> Recruit(RecruitmentRequest recruitmentRequest);

        /// <summary>
        /// Asynchronous, so callers must await the Task to get the certificate results and any
        /// exception.
        /// </summary>
        Task<IEnumerable<CertificatesResult>> GetCertificates(CertificatesRequest certificatesRequest);

        #endregion

        #region Slave

        IEnumerable<Slave> GetWebHomeServers();

        IEnumerable<Slave> GetWebHomeWorkstations();

        /// <summary>
        /// Returns a Task, while GetSlaveAlerts below takes the same uniqueIdentifier
        /// synchronously.
        /// </summary>
        Task<ProductInstallationResults> GetSlaveUpdateResultsAsync(string uniqueIdentifier);

        IEnumerable<Model.Web.Alerts.Alert> GetSlaveAlerts(string uniqueIdentifier);

        void UpdateSlaveProducts(SlavesUpdateInformation slavesUpdateInformation);

        IEnumerable<Model.Web.Alerts.Alert> GetWebHomeAlerts();

        bool AreSlavesInTransitionOrDefault();

        IEnumerable<SlaveTransition> GetServersTransitionOrDefault();

        IEnumerable<SlaveTransition> GetWorkstationsTransitionOrDefault();

        #endregion

        #endregion

        #region Setup

        SystemVerificationResult VerifySystem();

        SystemVerificationResult GetSystemVerificationResult();

        IEnumerable<ProductConfiguration> GetProductConfigurations();

        GusInitialization GetGusInitialization();

        Model.Web.Settings.MasterGusParameters ApiMasterGetMasterGusParameters();

        /// <summary>
        /// Returns nothing and takes a Dictionary&lt;int, string&gt;, the same type that
        /// SetConfiguration returns.
        /// </summary>
        void ValidateAllCredentials(Dictionary<int, string> errors);

        void GetSlaveUpdates();

        /// <summary>
        /// The parameter type is the Model.Web.Settings DomainUserCredentials fixed by the alias.
        /// </summary>
        bool IsUserAdmin(DomainUserCredentials serviceCrendential);

        #endregion

        #region Settings

        /// <summary>
        /// Returns the Model.Web.Pages GusType, not the V1 proxy GusType that ApiProxyGetGusType
        /// returns.
        /// </summary>
        Model.Web.Pages.GusType WebPageGetGusType();

        IEnumerable<ProductNote> GetProductNotes();

        IEnumerable<ProductVersion> GetProductVersions();

        IEnumerable<ProductWarnings> GetUpdateWarnings(IEnumerable<ProductSelectedUpdate> selectedProducts);

        string GetCsvFile();

        DownloadSettings GetDownloadSettings();

        bool IsBackgroundCheckDisabled();

        bool GetForceDisableBackgroundCheck();

        bool IsLocalMachineOnly();

        LogSettings GetLogSettings();

        string GetMasterGus();

        IEnumerable<PeerConfiguration> GetPeerConfigurations();

        IEnumerable<ServerAddress> GetServerAddresses();

        /// <summary>
        /// Yields the same SupportedProductType that SupportedProductTypeComparer orders, so that
        /// comparer can sort this sequence.
        /// </summary>
        IEnumerable<SupportedProductType> GetSupportedProductTypes();

        string GetGusServiceUsername();

        WebProxy GetWebProxy();

        string GetWebProxyAddress();

        /// <summary>
        /// Returns a dictionary keyed by int with string values, the same shape
        /// ValidateAllCredentials receives.
        /// </summary>
        Dictionary<int, string> SetConfiguration(GusConfiguration gusConfiguration);

        int GetServerAdminPort();

        bool ValidateCurrentPassword(string currentPassword);

        #endregion

        #region Updates

        void WebUpdateCheckForUpdate();

        string GetLastOnlineCheck();

        IEnumerable<Model.Web.Updates.CheckForUpdateProductResult> GetCachedLocalUpdates();

        IEnumerable<ProductInstallationState> GetCurrentUpdateItems();

        ProductInstallationResults GetInstallationResults();

        void LocalGusUpdateRequired();

        /// <summary>
        /// Returns the Model.Web.Products GpackItemType chosen by the alias.
        /// </summary>
        IEnumerable<GpackItemType> RequiresAdditionnalInformation(
            IEnumerable<ProductUpdateInformation> selectedProducts);

        void DownloadAndInstall(ProductUpdateInformations productsToUpdate);

        /// <summary>
        /// Also yields the aliased SupportedProductType, so SupportedProductTypeComparer applies
        /// here too.
        /// </summary>
        IEnumerable<SupportedProductType> GetUpdatableProductTypes();

        IEnumerable<LocalProductsAndUpdatesResult> GetPlugins();

        /// <summary>
        /// Takes one product Guid and several machine ids and returns the UpdateSelection Product.
        /// The type is fully qualified because other Product types are also in scope.
        /// </summary>
        Model.Web.Products.UpdateSelection.Product GetUpdateSelectionProduct(Guid productId, IEnumerable<string> machineIds);

        void SetSlavesUpdateSelection(IEnumerable<SlaveUpdateSelection> setSlavesUpdateSelection);

        #endregion

    }
}
