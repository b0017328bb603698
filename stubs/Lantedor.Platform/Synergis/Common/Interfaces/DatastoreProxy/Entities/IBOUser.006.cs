// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOUser; the host is not shipped.
namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public partial interface IBOUser
    {
        /// <summary>
        /// True when the user's report times are in the devices' time zones.
        /// </summary>
        bool QueryUsingDeviceTimeZones { get; }
    }
}
