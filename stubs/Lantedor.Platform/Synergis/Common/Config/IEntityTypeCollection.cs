// Stand-in for the host's Lantedor.Synergis.Common.Config.IEntityTypeCollection; the host is not shipped.
using System.Collections.Generic;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Common.Config
{
    /// <summary>
    /// A set of entity types.
    /// </summary>
    public interface IEntityTypeCollection : IEnumerable<EntityType>
    {
        int Count { get; }

        void Add(EntityType type);

        void AddRange(IEnumerable<EntityType> types);

        void Clear();

        bool Contains(EntityType type);

        bool Remove(EntityType type);
    }
}
