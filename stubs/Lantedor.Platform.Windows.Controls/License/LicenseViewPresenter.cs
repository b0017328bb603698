// Stand-in for the host's Lantedor.Platform.Windows.Controls.License.LicenseViewPresenter; the host is not shipped.
using System.Windows.Controls;

namespace Lantedor.Platform.Windows.Controls.License
{
    /// <summary>
    /// The presenter of the license view: its buttons act on the license and its validation key.
    /// </summary>
    public class LicenseViewPresenter
    {
        /// <summary>
        /// A tab of the license view that wraps a page control.
        /// </summary>
        public class UserControlContainer
        {
            public UserControl UserControl { get; set; }
        }

        /// <summary>
        /// True when the license holds custom pages to show.
        /// </summary>
        public bool DisplayCustomPage { get; set; }

        public void InitializeView(ICompositeLicenceView view)
        {
        }

        public void CopyValidationKey()
        {
        }

        public void OpenLicense()
        {
        }

        public void PasteLicense()
        {
        }

        public void SaveValidationKey()
        {
        }
    }
}
