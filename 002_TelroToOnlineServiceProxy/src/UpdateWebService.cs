/*
 * Wraps an update web proxy for licence, update, product and gpack queries. Each method maps the
 * business request into its online model, calls the proxy and maps the result back. The
 * constructor builds an UpdateWebProxy with the mapped options and the caller's token and stores
 * it as ExternalProxy, so disposal and URL queries go through ExternalServiceBase. Most methods
 * let proxy exceptions propagate, but GetScRefreshedLicense and GetValidUpdates turn certain HTTP
 * statuses into domain exceptions, using the JSON error detail in a 400 response body.
 */
using TelroTo.Business.Model;
using TelroTo.Business.Model.ServiceOptions;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.OnlineServiceProxy.Exceptions;
using TelroTo.OnlineServiceProxy.Models;
using TelroTo.OnlineServiceProxy.Models.Online;
using TelroTo.OnlineServiceProxy.Proxies;
using System;
using System.Collections.Generic;
using TelroTo.Common.Exceptions;
using TelroTo.OnlineServiceProxy.Models.Online.Exceptions;
using Newtonsoft.Json.Linq;
using Gpack = TelroTo.Business.Model.Gpacks.Gpack;
using GpacksRequest = TelroTo.Business.Model.Gpacks.GpacksRequest;
using GpackConfiguration = TelroTo.Business.Model.Updates.GpackConfiguration;
using OnlineGpack = TelroTo.OnlineServiceProxy.Models.Online.Updates.Gpack;
using OnlineGpackConfiguration = TelroTo.OnlineServiceProxy.Models.Online.Updates.GpackConfiguration;
using GetUpdatesRequest = TelroTo.Business.Model.Updates.GetUpdatesRequest;
using Update = TelroTo.Business.Model.Updates.Update;
using GetValidUpdatesRequest = TelroTo.Business.Model.Updates.GetValidUpdatesRequest;
using InstallationRequest = TelroTo.Business.Model.InstallationRequest;
using UpgradeScLicenseRequest = TelroTo.Business.Model.UpgradeScLicenseRequest;
using RefreshScLicenseRequest = TelroTo.Business.Model.RefreshScLicenseRequest;
using OnlineGetUpdatesRequest = TelroTo.OnlineServiceProxy.Models.Online.Updates.GetUpdatesRequest;
using OnlineGetValidUpdatesRequest = TelroTo.OnlineServiceProxy.Models.Online.Updates.GetValidUpdatesRequest;
using OnlineInstallationResult = TelroTo.OnlineServiceProxy.Models.Online.InstallationResult;
using OnlineProductBlueprint = TelroTo.OnlineServiceProxy.Models.Online.Products.ProductBlueprint;
using OnlineProductRelease = TelroTo.OnlineServiceProxy.Models.Online.Products.ProductRelease;
using OnlineGetGpacksRequest = TelroTo.OnlineServiceProxy.Models.Online.Updates.GpacksRequest;
using Token = TelroTo.Business.Model.Authentication.UpdateService.Token;

namespace TelroTo.OnlineServiceProxy
{
    public class UpdateWebService : ExternalServiceBase, IUpdateWebService
    {
        private readonly IMappingHelper _mappingHelper;

        /// <summary>
        /// The cast relies on the constructor having stored an UpdateWebProxy in ExternalProxy.
        /// </summary>
        protected IUpdateWebProxy Proxy
        {
            get { return (IUpdateWebProxy) ExternalProxy; }
        }

        public UpdateWebService(ILogHelperFactory logHelperFactory,
            IMappingHelper mappingHelper,
            UpdateWebServiceOptions updateWebServiceOptions,
            Token token)
        {
            _mappingHelper = mappingHelper;

            var options = _mappingHelper.Map<UpdateWebServiceOptions, ProxyOptions>(updateWebServiceOptions);

            // The token is handed to the proxy at construction; this class keeps no reference of
            // its own.
            ExternalProxy = new UpdateWebProxy(logHelperFactory, options, token);
        }

        public bool TestUpdaterServiceEndpoint()
        {
            return Proxy.TestUpdaterServiceEndpoint();
        }

        public string GetScUpgradedLicense(UpgradeScLicenseRequest upgradeScLicenseRequest)
        {
            var proxyUpgradeLicenseRequest =
                _mappingHelper.Map<UpgradeScLicenseRequest, TelroTo.OnlineServiceProxy.Models.Online.UpgradeScLicenseRequest>(upgradeScLicenseRequest);
            // There is no exception handling here, so a failed upgrade surfaces as the proxy's own
            // exception.
            return Proxy.GetScUpgradedLicense(proxyUpgradeLicenseRequest);
        }

        public string GetScRefreshedLicense(RefreshScLicenseRequest refreshScLicenseRequest)
        {
            // Mapping runs before the try block, so the handler below never translates a mapping
            // failure.
            var proxyRefreshLicenseRequest = _mappingHelper.Map<RefreshScLicenseRequest, TelroTo.OnlineServiceProxy.Models.Online.RefreshScLicenseRequest>(refreshScLicenseRequest);
            try
            {
                return Proxy.GetScRefreshedLicense(proxyRefreshLicenseRequest);
            }
            catch (ProxyHttpException proxyException)
            {
                // A 503 means the server does not refresh licences for this System ID and is
                // reported as LicenseRefreshNotSupported.
                if (proxyException.StatusCode == System.Net.HttpStatusCode.ServiceUnavailable)
                {
                    throw new LicenseRefreshNotSupported("License refresh not supported for this System ID");
                }
                if (proxyException.StatusCode == System.Net.HttpStatusCode.BadRequest)
                {
                    // For a 400, the body must parse as a RequestErrorDetail. If it does not, a
                    // plain Exception replaces the proxy exception, without the original attached.
                    // Error code 1 means no refresh is needed. Any other code falls through and
                    // rethrows the original.
                    var requestErrorDetail = GetRequestErrorDetailOrDefault(proxyException.ResponseContent);
                    if (requestErrorDetail == null)
                    {
                        throw new Exception("Failed to retrieve requestErrorDetail - failed to refresh license");
                    }
                    if (requestErrorDetail.ErrorCode == 1)
                    {
                        throw new LicenseRefreshNotNeededException("License refresh not required for this System ID");
                    }
                }
                // Reached for every status other than 503, and for a 400 whose error code is not
                // 1. Using throw; keeps the original stack trace.
                throw;
            }
        }

        public GpackConfiguration GetUpdates(GetUpdatesRequest getUpdatesRequest)
        {
            var proxyGetUpdatesRequest = _mappingHelper.Map<GetUpdatesRequest, OnlineGetUpdatesRequest>(getUpdatesRequest);
            var onlineGpackConfiguration = Proxy.GetUpdates(proxyGetUpdatesRequest);
            var businessGpackConfiguration = _mappingHelper.Map<OnlineGpackConfiguration, GpackConfiguration>(onlineGpackConfiguration);
            return businessGpackConfiguration;
        }

        public IEnumerable<Update> GetValidUpdates(GetValidUpdatesRequest getValidUpdatesRequest)
        {
            try
            {
                var proxyGetUpdatesRequest = _mappingHelper.Map<GetValidUpdatesRequest, OnlineGetValidUpdatesRequest>(getValidUpdatesRequest);
                var onlineUpdates = Proxy.GetValidUpdates(proxyGetUpdatesRequest);
                // Mapping runs inside the try block, but only ProxyHttpException is caught, so
                // mapping errors propagate unchanged.
                var businessUpdates = _mappingHelper.Map<IEnumerable<TelroTo.OnlineServiceProxy.Models.Online.Updates.Update>, IEnumerable<Update>>(onlineUpdates);
                return businessUpdates;
            }
            catch (ProxyHttpException proxyException)
            {
                // A 403 becomes a ForbiddenException that carries no details from the response.
                if (proxyException.StatusCode == System.Net.HttpStatusCode.Forbidden)
                {
                    throw new ForbiddenException();
                }

                if (proxyException.StatusCode == System.Net.HttpStatusCode.BadRequest)
                {
                    // A 400 with a readable error detail becomes a WebServiceException with the
                    // server's code and message. An unreadable body rethrows the original
                    // exception, as does any status other than 400 and 403.
                    var requestErrorDetail = GetRequestErrorDetailOrDefault(proxyException.ResponseContent);
                    if (requestErrorDetail == null)
                    {
                        throw;
                    }
                    throw new WebServiceException(requestErrorDetail.ErrorCode, requestErrorDetail.Message);
                }
                throw;
            }
        }

        public IEnumerable<TelroTo.Business.Model.Products.ProductBlueprint> GetProductBlueprints(bool isInternal)
        {
            // isInternal is passed straight to the proxy; this service does not interpret it.
            var onlineBlueprints = Proxy.GetProductBlueprints(isInternal);
            var businessBlueprints = _mappingHelper.Map<IEnumerable<OnlineProductBlueprint>, IEnumerable<TelroTo.Business.Model.Products.ProductBlueprint>>(onlineBlueprints);
            return businessBlueprints;
        }

        public bool SubmitInstallationRequest(InstallationRequest installationRequest)
        {
            // The business InstallationRequest is mapped to the online InstallationResult model,
            // and the proxy's boolean result is returned as is.
            var onlineInstallationResult = _mappingHelper.Map<InstallationRequest, OnlineInstallationResult>(installationRequest);
            return Proxy.SubmitInstallationResult(onlineInstallationResult);
        }

        public IEnumerable<Gpack> GetGpacks(GpacksRequest gpacksRequest)
        {
            var proxyGpacksRequest = _mappingHelper.Map<GpacksRequest, OnlineGetGpacksRequest>(gpacksRequest);
            var onlineGpacks = Proxy.GetGpacks(proxyGpacksRequest);
            var businessGpacks = _mappingHelper.Map<IEnumerable<OnlineGpack>, IEnumerable<Gpack>>(onlineGpacks);
            return businessGpacks;
        }

        public IEnumerable<TelroTo.Business.Model.ProductReleases.ProductRelease> GetProductReleases()
        {
            var onlineProductReleases = Proxy.GetProductReleases();
            var businessProductReleases = _mappingHelper.Map<IEnumerable<OnlineProductRelease>, IEnumerable<TelroTo.Business.Model.ProductReleases.ProductRelease>>(onlineProductReleases);
            return businessProductReleases;
        }

        /// <summary>
        /// Returns null for a missing body or one that cannot be converted to RequestErrorDetail.
        /// Conversion errors are swallowed without logging, unlike the parsing helpers in
        /// GusService and SlaveService, so both callers check for null.
        /// </summary>
        private RequestErrorDetail GetRequestErrorDetailOrDefault(JToken jToken)
        {
            if (jToken == null)
            {
                return null;
            }

            try
            {
                return jToken.ToObject<RequestErrorDetail>();
            }
            catch
            {
            }

            return null;
        }
    }
}
