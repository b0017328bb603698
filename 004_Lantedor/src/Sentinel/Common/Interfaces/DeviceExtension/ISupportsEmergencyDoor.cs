using System;
using System.Threading.Tasks;

namespace Lantedor.Sentinel.Common.Interfaces.DeviceExtension
{
    /// <summary>
    /// Provides an API to support the emergency door lane
    /// </summary>
    public interface ISupportsEmergencyDoor
    {
        /// <summary>
        /// Grants request-to-exit on the emergency door with the given Guid.
        /// </summary>
        Task EmergencyDoorGrantRexAsync(Guid doorGuid);

        /// <summary>
        /// Signal whether or not the unlock postpone button is pressed
        /// </summary>
        Task EmergencyDoorUnlockPostponeAsync(Guid doorGuid);

        /// <summary>
        /// Keep-alive for the door's emergency lane; it is synchronous, unlike the other calls
        /// here.
        /// </summary>
        void EmergencyDoorKeepAlive(Guid doorGuid);

        /// <summary>
        /// Set the emergency door lane to "manual" mode where the door unlock postpone button is required to stay open 
        /// </summary>
        Task EmergencyDoorResetAsync(Guid doorGuid);
    }
}
