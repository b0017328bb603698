// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.EntityMaintenance; the host is not shipped.
namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    /// <summary>
    /// The maintenance mode of an entity.
    /// </summary>
    public class EntityMaintenance
    {
        public bool IsSupported { get; set; }

        public bool IsEnabled { get; set; }
    }
}
