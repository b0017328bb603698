// Stand-in for the host's Lantedor.Platform.Interfaces.License.LicenseOptionList; the host is not shipped.
namespace Lantedor.Platform.Interfaces.License
{
    public class LicenseOptionList
    {
    }
}
