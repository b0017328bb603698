// Stand-in for the host's Lantedor.Platform.Configuration.LicensePagePresenter; the host is not shipped.
namespace Lantedor.Platform.Configuration
{
    public class LicensePagePresenter
    {
    }
}
