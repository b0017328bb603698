// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.Services.IUnitExtensionService; the host is not shipped.
namespace Lantedor.Synergis.Common.Interfaces.Services
{
    public partial interface IUnitExtensionService
    {
    }
}
