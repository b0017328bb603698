// Stand-in for the map module's own Lantedor.Platform.Maps.Items.IIdentityItem, which was not shipped with the part.
using System;

namespace Lantedor.Platform.Maps.Items
{
    /// <summary>
    /// A map object or view that stands for an entity.
    /// </summary>
    public interface IIdentityItem
    {
        Guid EntityId { get; }
    }
}
