// Stand-in for the host's Lantedor.Platform.Configuration.LicensePagePresenter; the host is not shipped.
using System.Windows;
using System.Windows.Media;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Sentinel.Common.Interfaces.License;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Platform.Configuration
{
    /// <summary>
    /// Base of the presenters of the license options pages: the host gives them the license and its usage.
    /// </summary>
    public abstract class LicensePagePresenter : DependencyObject
    {
        public ImageSource Icon { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// True when at least one option of the page is granted by the license.
        /// </summary>
        public bool IsContainingSupportedLicenses { get; set; }

        public virtual void Initialize(IWorkspace workspace)
        {
        }

        public virtual void UpdateLicense(ITLicenseInfo licenseInfo)
        {
        }

        public virtual void UpdateLicenseUsage(IBOSystemConfiguration config)
        {
        }
    }
}
