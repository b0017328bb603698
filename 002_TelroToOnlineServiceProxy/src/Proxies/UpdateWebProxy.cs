/*
 * Calls the online update service to upgrade or refresh licenses and to fetch updates, valid
 * updates, product blueprints, gpacks and product releases. It also submits installation results.
 * Every call except the endpoint test sets the client header and then authenticates with the Token
 * supplied at construction, so one token serves all requests. Paths are relative and go to the
 * base class's Get and Post helpers. Server certificates are accepted outright when a proxy base
 * address is set.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Net.Http;
using System.Net.Http.Formatting;

using TelroTo.Common.Logging;
using TelroTo.Common.Resources;
using TelroTo.OnlineServiceProxy.Handlers;
using TelroTo.OnlineServiceProxy.Models;
using TelroTo.OnlineServiceProxy.Models.Online;
using TelroTo.OnlineServiceProxy.Models.Online.Products;
using TelroTo.OnlineServiceProxy.Models.Online.Updates;
using TelroTo.Business.Model.Authentication.UpdateService;


namespace TelroTo.OnlineServiceProxy.Proxies
{
    internal class UpdateWebProxy : ExternalProxyBase, IUpdateWebProxy
    {
        /// <summary>
        /// Relative paths, and the API version differs per endpoint, from v2 to v5.
        /// </summary>
        private const string UpgradeScLicenseUrl = "api/v2/systems/UpgradeLicense";
        private const string RefreshScLicenseUrl = "api/v2/systems/RefreshLicense";
        private const string GetSoftwareUpdatesUrl = "api/v5/updates/GetSoftwareUpdates";
        private const string GetValidUpdatesUrl = "api/v4/updates/GetValidUpdates";
        private const string GetProductBlueprintsUrl = "api/v4/updates/products";
        /// <summary>
        /// The value comes from bool.ToString, so the query reads isInternal=True or
        /// isInternal=False.
        /// </summary>
        private const string GetProductBlueprintsIsInternalQueryParameter = "isInternal";
        private const string SubmitInstallationResultUrl = "api/v2/Updates/InstallationResults";
        private const string GetServiceVersion = "api/version";
        private const string GetGpackDetailsUrl = "api/v4/Updates/GetGpacks";
        private const string GetProductReleasesUrl = "api/v4/ProductReleases";
        /// <summary>
        /// Kept for the object's lifetime and passed to Authenticate on every authenticated call.
        /// </summary>
        private readonly Token _token;

        public UpdateWebProxy(
            ILogHelperFactory logHelperFactory,
            ProxyOptions options,
            Token token) : base(logHelperFactory, options)
        {

            _token = token;
        }

        public bool TestUpdaterServiceEndpoint()
        {
            // Declared outside the try so the finally block can dispose it.
            HttpResponseMessage response = null;
            try
            {
                // No client header or token is set for this call.
                response = Get(GetServiceVersion);
                if (!response.IsSuccessStatusCode)
                {
                    return false;
                }

                // The body must parse as a Version as it stands: "1.4.0" gives true, but a quoted
                // "\"1.4.0\"" gives false. Unlike BlobProxy, this method trims no quotes.
                return Version.TryParse(response.Content.ReadAsStringAsync().Result, out _);
            }
            catch (Exception e)
            {
                // Any failure, including one from reading the body, is logged at debug level and
                // turns into false.
                Logger.TraceDebug(e, CommonResources.STE_LOG_UPDATE_SERVICE_ENDPOINT_FAILED);
                return false;
            }
            finally
            {
                // Disposes the response on every path, including the early false return.
                response?.Dispose();
            }
        }

        public string GetScUpgradedLicense(UpgradeScLicenseRequest upgradeScLicenseRequest)
        {
            // Set the updater as the client and then authenticate
            SetClientHeader();
            Authenticate(_token);
            return PostJson<UpgradeScLicenseRequest, string>(UpgradeScLicenseUrl, upgradeScLicenseRequest);
        }

        public string GetScRefreshedLicense(RefreshScLicenseRequest refreshScLicenseRequest)
        {
            // Set the updater as the client and then authenticate
            SetClientHeader();
            Authenticate(_token);
            return PostJson<RefreshScLicenseRequest, string>(RefreshScLicenseUrl, refreshScLicenseRequest);
        }

        public GpackConfiguration GetUpdates(GetUpdatesRequest getUpdatesRequest)
        {
            // Set the updater as the client and then authenticate
            SetClientHeader();
            Authenticate(_token);
            // The request body is built explicitly as JSON ObjectContent rather than through
            // PostJson.
            return Post<GpackConfiguration>(GetSoftwareUpdatesUrl, new ObjectContent<GetUpdatesRequest>(getUpdatesRequest, new JsonMediaTypeFormatter()));
        }

        public IEnumerable<OnlineServiceProxy.Models.Online.Updates.Update> GetValidUpdates(GetValidUpdatesRequest getValidUpdatesRequest)
        {
            // Set the updater as the client and then authenticate
            SetClientHeader();
            Authenticate(_token);
            return Post<IEnumerable<OnlineServiceProxy.Models.Online.Updates.Update>>(GetValidUpdatesUrl, new ObjectContent<GetValidUpdatesRequest>(getValidUpdatesRequest, new JsonMediaTypeFormatter()));
        }

        public IEnumerable<ProductBlueprint> GetProductBlueprints(bool isInternal)
        {
            // Set the updater as the client and then authenticate
            SetClientHeader();
            Authenticate(_token);

            var queryString = new NameValueCollection();
            queryString[GetProductBlueprintsIsInternalQueryParameter] = isInternal.ToString();

            return Get<IEnumerable<ProductBlueprint>>(GetProductBlueprintsUrl, queryString);
        }

        public bool SubmitInstallationResult(InstallationResult installationResult)
        {
            // Set the updater as the client and then authenticate
            SetClientHeader();
            Authenticate(_token);

            var response = PostJson<InstallationResult>(SubmitInstallationResultUrl, installationResult);
            // True only for a 2xx status code.
            return response.IsSuccessStatusCode;
        }

        public IEnumerable<Gpack> GetGpacks(GpacksRequest gpacksRequest)
        {
            //Set the updater as the client and then authenticate
            SetClientHeader();
            Authenticate(_token);
            
            
            return Post<IEnumerable<Gpack>>(GetGpackDetailsUrl, new ObjectContent<GpacksRequest>(gpacksRequest, new JsonMediaTypeFormatter()));
        }

        public IEnumerable<ProductRelease> GetProductReleases()
        {
            //Set the updater as the client and then authenticate
            SetClientHeader();
            Authenticate(_token);

            return Get<IEnumerable<ProductRelease>>(GetProductReleasesUrl);
        }

        protected override HttpClient CreateHttpClient()
        {
            var webRequestHandler = GetWebRequestHandler();
            webRequestHandler.ServerCertificateValidationCallback += (sender, certificate, chain, errors) =>
            {
                // With a proxy base address set, every server certificate is accepted without
                // further checks.
                if (ProxyBaseAddress != null)
                {
                    return true;
                }

                // Otherwise the decision is left to CertificateValidatorHelper, which gets the
                // sender, the certificate and the policy errors.
                return CertificateValidatorHelper.ValidateCertificateHandler(sender, certificate, errors);
            };

            // RequestHandler wraps the web request handler; unlike MasterProxy, no
            // CertificateMismatchHandler is added.
            return HttpClientFactory.Create(webRequestHandler, new RequestHandler());
        }
    }
}
