// Stand-in for the host's Lantedor.LicensePlateManagement.Interfaces.IBOLprMlpiRule; the host is not shipped.
using Lantedor.Platform.Interfaces.LicensePlateManagement;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.LicensePlateManagement.Interfaces
{
    /// <summary>
    /// A plate inventory (MLPI) rule and its locations.
    /// </summary>
    public interface IBOLprMlpiRule : IBOEntity
    {
        IMlpiLocationCollection Locations { get; }
    }
}
