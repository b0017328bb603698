// Stand-in for the host's Lantedor.Synergis.Common.Config.EntityTypeCollection; the host is not shipped.
using System.Collections;
using System.Collections.Generic;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Common.Config
{
    public partial class EntityTypeCollection : IEntityTypeCollection
    {
        readonly List<EntityType> m_types = new List<EntityType>();

        public int Count => m_types.Count;

        public void Add(EntityType type)
        {
            if (!m_types.Contains(type))
            {
                m_types.Add(type);
            }
        }

        public void AddRange(IEnumerable<EntityType> types)
        {
            foreach (var type in types)
            {
                Add(type);
            }
        }

        public void Clear() => m_types.Clear();

        public bool Contains(EntityType type) => m_types.Contains(type);

        public bool Remove(EntityType type) => m_types.Remove(type);

        public IEnumerator<EntityType> GetEnumerator() => m_types.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
