// Stand-in for the host's Lantedor.Platform.Configuration.LicensePagePresenter; the host is not shipped.
using Lantedor.Sentinel.Common.Interfaces.License;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Platform.Configuration
{
    /// <summary>
    /// Base of the presenters of the license options pages: the host gives them the license and its usage.
    /// </summary>
    public abstract class LicensePagePresenter
    {
        public virtual void UpdateLicense(ITLicenseInfo licenseInfo)
        {
        }

        public virtual void UpdateLicenseUsage(IBOSystemConfiguration config)
        {
        }
    }
}
