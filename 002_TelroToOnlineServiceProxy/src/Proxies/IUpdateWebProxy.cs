using TelroTo.OnlineServiceProxy.Models.Online;
using TelroTo.OnlineServiceProxy.Models.Online.Products;
using TelroTo.OnlineServiceProxy.Models.Online.Updates;
using System;
using System.Collections.Generic;

namespace TelroTo.OnlineServiceProxy.Proxies
{
    /// <summary>
    /// Online-side counterpart of IUpdateWebService, in Models.Online types. It has the same fetch,
    /// license and endpoint-test calls. Installation outcomes go in as an InstallationResult and
    /// not an InstallationRequest, and the bool reply reports only whether the submission went
    /// through. Being IDisposable, it must be disposed by whoever creates it.
    /// </summary>
    public interface IUpdateWebProxy : IDisposable
    {
        string GetBaseUrl();

        GpackConfiguration GetUpdates(GetUpdatesRequest getUpdatesRequest);

        IEnumerable<Update> GetValidUpdates(GetValidUpdatesRequest getValidUpdatesRequest);

        IEnumerable<ProductBlueprint> GetProductBlueprints(bool isInternal);

        string GetScUpgradedLicense(UpgradeScLicenseRequest upgradeScLicenseRequest);

        string GetScRefreshedLicense(RefreshScLicenseRequest refreshScLicenseRequest);

        bool SubmitInstallationResult(InstallationResult installationResult);

        bool TestUpdaterServiceEndpoint();

        IEnumerable<Gpack> GetGpacks(GpacksRequest gpacksRequest);

        IEnumerable<ProductRelease> GetProductReleases();
    }
}
