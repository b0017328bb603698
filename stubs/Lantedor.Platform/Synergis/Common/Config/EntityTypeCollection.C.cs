// Stand-in for the host's Lantedor.Synergis.Common.Config.EntityTypeCollection; the host is not shipped.
using System.Collections.Generic;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Common.Config
{
    public partial class EntityTypeCollection : IList<EntityType>
    {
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
