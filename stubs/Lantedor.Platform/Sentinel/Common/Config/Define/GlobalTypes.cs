// Stand-in for the host's Lantedor.Sentinel.Common.Config.Define.GlobalTypes; the host is not shipped.
using System.Collections.Generic;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Sentinel.Common.Config.Define
{
    /// <summary>
    /// What the platform knows of each entity type.
    /// </summary>
    public static class GlobalTypes
    {
        public static HashSet<EntityType> HierarchichalEntityTypes { get; } = new HashSet<EntityType>();

        public static EntityDefinition GetEntityDefinition(EntityType entityType) => new EntityDefinition();
    }
}
