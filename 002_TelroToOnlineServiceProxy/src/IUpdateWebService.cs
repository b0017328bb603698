/*
 * Update-service contract in TelroTo.Business.Model types. It fetches the gpack configuration,
 * valid updates, product blueprints, gpacks and product releases. It returns upgraded or refreshed
 * licenses as strings, submits installation requests and tests its own endpoint. It extends
 * IDisposable, so whoever creates an implementation must dispose it when done.
 */
using TelroTo.Business.Model;
using TelroTo.Business.Model.Gpacks;
using TelroTo.Business.Model.Products;
using TelroTo.Business.Model.ProductReleases;
using TelroTo.Business.Model.Updates;
using System;
using System.Collections.Generic;

namespace TelroTo.OnlineServiceProxy
{
    public interface IUpdateWebService : IDisposable
    {
        GpackConfiguration GetUpdates(GetUpdatesRequest getUpdatesRequest);

        IEnumerable<Update> GetValidUpdates(GetValidUpdatesRequest getValidUpdatesRequest);

        IEnumerable<ProductBlueprint> GetProductBlueprints(bool isInternal);

        string GetScUpgradedLicense(UpgradeScLicenseRequest upgradeScLicenseRequest);

        string GetScRefreshedLicense(RefreshScLicenseRequest refreshScLicenseRequest);

        bool SubmitInstallationRequest(InstallationRequest installationRequest);

        string GetBaseUrl();

        string GetUrlForwardedToProxy();

        bool TestUpdaterServiceEndpoint();

        IEnumerable<Gpack> GetGpacks(GpacksRequest gpacksRequest);

        IEnumerable<ProductRelease> GetProductReleases();
    }
}
