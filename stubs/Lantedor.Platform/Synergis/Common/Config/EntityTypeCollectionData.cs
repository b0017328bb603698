// Stand-in for the host's Lantedor.Synergis.Common.Config.EntityTypeCollectionData; the host is not shipped.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Common.Config
{
    public class EntityTypeCollectionData : IEntityTypeCollectionData
    {
        readonly Dictionary<EntityType, List<byte>> m_types = new Dictionary<EntityType, List<byte>>();

        public EntityTypeCollectionData()
        {
        }

        public EntityTypeCollectionData(IEntityTypeCollectionData types)
        {
            AddRange(types);
        }

        public int Count => m_types.Count;

        public List<byte> this[EntityType type]
        {
            get => m_types.TryGetValue(type, out var subTypes) ? subTypes : new List<byte>();
            set => m_types[type] = value ?? new List<byte>();
        }

        public ICollection<Guid> RoleTypes { get; } = new HashSet<Guid>();

        public ICollection<Guid> CustomTypes { get; } = new HashSet<Guid>();

        public void Add(EntityType type)
        {
            if (!m_types.ContainsKey(type))
            {
                m_types[type] = new List<byte>();
            }
        }

        public void Add(EntityType type, byte[] subTypes)
        {
            this[type] = this[type].Union(subTypes ?? Array.Empty<byte>()).ToList();
        }

        public void Add(EntityType type, Guid subType)
        {
            Add(type);
            (type == EntityType.CustomEntity ? CustomTypes : RoleTypes).Add(subType);
        }

        public void Add(EntityType type, IEnumerable<Guid> subTypes)
        {
            foreach (var subType in subTypes)
            {
                Add(type, subType);
            }
        }

        public void AddRange(IEnumerable<EntityType> types)
        {
            foreach (var type in types)
            {
                Add(type);
            }
        }

        public void AddRange(IEntityTypeCollectionData types)
        {
            foreach (var type in types)
            {
                Add(type, types[type].ToArray());
                Add(type, types.GetSubTypeGuids(type));
            }
        }

        public void Clear()
        {
            m_types.Clear();
            RoleTypes.Clear();
            CustomTypes.Clear();
        }

        public bool Contains(EntityType type) => m_types.ContainsKey(type);

        public bool Contains(EntityType type, Guid subType) => Contains(type) && GetSubTypeGuids(type).Contains(subType);

        public IEnumerable<Guid> GetSubTypeGuids(EntityType type)
        {
            if (type == EntityType.CustomEntity)
            {
                return CustomTypes;
            }

            return type == EntityType.Role ? RoleTypes : Enumerable.Empty<Guid>();
        }

        public bool Remove(EntityType type) => m_types.Remove(type);

        public IEnumerator<EntityType> GetEnumerator() => m_types.Keys.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
