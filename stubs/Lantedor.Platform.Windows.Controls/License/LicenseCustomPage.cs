// Stand-in for the host's Lantedor.Platform.Windows.Controls.License.LicenseCustomPage; the host is not shipped.
namespace Lantedor.Platform.Windows.Controls.License
{
    public class LicenseCustomPage
    {
    }
}
