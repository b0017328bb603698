/*
 * Arms or disarms a zone, identified by Guid, on request.
 */
using System;
using System.Threading.Tasks;

namespace Lantedor.Sentinel.Common.Interfaces.DeviceExtension
{
    public interface ISupportsManualZoneArming
    {
        Task ArmAsync(Guid zoneGuid);

        Task DisarmAsync(Guid zoneGuid);
    }
}
