// Stand-in for the host's Lantedor.Platform.Windows.Controls.License.LicenseOmnicastPage; the host is not shipped.
namespace Lantedor.Platform.Windows.Controls.License
{
    /// <summary>
    /// The license options page of its product, shown through its presenter like LicenseSynergisPage.
    /// </summary>
    public class LicenseOmnicastPage : OptionsLicensePage
    {
        public LicenseOmnicastPage()
        {
            Presenter = new LicenseOmnicastPagePresenter();
        }
    }
}
