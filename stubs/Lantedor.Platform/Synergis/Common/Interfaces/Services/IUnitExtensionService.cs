// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.Services.IUnitExtensionService; the host is not shipped.
using System.Windows.Media;

namespace Lantedor.Synergis.Common.Interfaces.Services
{
    public interface IUnitExtensionService
    {
        ImageSource GetIcon(string manufacturer);
    }
}
