// Stand-in for the host's Lantedor.Platform.Windows.Controls.License.LicenseSecurityCenterPage; the host is not shipped.
namespace Lantedor.Platform.Windows.Controls.License
{
    /// <summary>
    /// The license options page of its product, shown through its presenter like LicenseSynergisPage.
    /// </summary>
    public class LicenseSecurityCenterPage : OptionsLicensePage
    {
        public LicenseSecurityCenterPage()
        {
            Presenter = new LicenseSecurityCenterPagePresenter();
        }
    }
}
