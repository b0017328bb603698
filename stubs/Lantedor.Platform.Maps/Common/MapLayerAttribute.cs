// Stand-in for the map module's own Lantedor.Platform.Maps.Common.MapLayerAttribute, which was not shipped with the part.
using System;

namespace Lantedor.Platform.Maps.Common
{
    /// <summary>
    /// Places a map item class on a layer: the layer id, its title (resource id) and its order.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class MapLayerAttribute : Attribute
    {
        public MapLayerAttribute(string id, int titleId, int priority)
        {
            Id = new Guid(id);
            TitleId = titleId;
            Priority = priority;
        }

        public Guid Id { get; }

        public int TitleId { get; }

        public int Priority { get; }
    }
}
