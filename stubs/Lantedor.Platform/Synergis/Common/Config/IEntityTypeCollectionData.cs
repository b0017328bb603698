// Stand-in for the host's Lantedor.Synergis.Common.Config.IEntityTypeCollectionData; the host is not shipped.
using System;
using System.Collections.Generic;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Common.Config
{
    /// <summary>
    /// A set of entity types, each with its sub-types (bytes), and the role and custom entity types (guids).
    /// </summary>
    public interface IEntityTypeCollectionData : IEntityTypeCollection
    {
        List<byte> this[EntityType type] { get; set; }

        ICollection<Guid> RoleTypes { get; }

        ICollection<Guid> CustomTypes { get; }

        void Add(EntityType type, byte[] subTypes);

        void Add(EntityType type, Guid subType);

        void Add(EntityType type, IEnumerable<Guid> subTypes);

        void AddRange(IEntityTypeCollectionData types);

        bool Contains(EntityType type, Guid subType);

        IEnumerable<Guid> GetSubTypeGuids(EntityType type);
    }
}
