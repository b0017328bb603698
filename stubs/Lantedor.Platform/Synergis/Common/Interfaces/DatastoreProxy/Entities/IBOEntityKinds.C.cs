// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities (IBODevice, IBOAgent); the host is not shipped.
using System;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public partial interface IBODevice
    {
        /// <summary>
        /// The device this one is physically attached to (the encoder of a camera...).
        /// </summary>
        Guid PhysicalParent { get; }
    }

    public partial interface IBOAgent
    {
        /// <summary>
        /// The role the agent runs for.
        /// </summary>
        Guid RoleId { get; }
    }
}
