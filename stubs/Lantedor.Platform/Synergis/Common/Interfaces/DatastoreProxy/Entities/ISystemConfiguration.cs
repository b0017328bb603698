// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.ISystemConfiguration; the host is not shipped.
using System;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface ISystemConfiguration
    {
        Guid UnitAssistantId { get; }

        bool IsEnabledAuditLog(Guid activityType);
    }
}
