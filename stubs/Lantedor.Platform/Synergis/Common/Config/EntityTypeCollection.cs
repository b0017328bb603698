// Stand-in for the host's Lantedor.Synergis.Common.Config.EntityTypeCollection; the host is not shipped.
using System.Collections;
using System.Collections.Generic;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Common.Config
{
    public class EntityTypeCollection : IEntityTypeCollection, IList<EntityType>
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

        public EntityType this[int index]
        {
            get => m_types[index];
            set => m_types[index] = value;
        }

        public bool IsReadOnly => false;

        /// <summary>
        /// The type, accepted only with the listed sub-types.
        /// </summary>
        public void Add(EntityType type, byte[] subTypes)
        {
            Add(type);
        }

        public int IndexOf(EntityType type) => m_types.IndexOf(type);

        public void Insert(int index, EntityType type) => m_types.Insert(index, type);

        public void RemoveAt(int index) => m_types.RemoveAt(index);

        public void CopyTo(EntityType[] array, int arrayIndex) => m_types.CopyTo(array, arrayIndex);
    }
}
