// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.Fields.FieldsCollection; the host is not shipped.
using System.Collections.Generic;

namespace Lantedor.Synergis.Common.Interfaces.Fields
{
    /// <summary>
    /// The fields of an event or an entity, by name.
    /// </summary>
    public class FieldsCollection
    {
        private readonly Dictionary<string, object> m_values = new Dictionary<string, object>();

        public object this[string name]
        {
            get { return m_values.TryGetValue(name, out var value) ? value : null; }
            set { m_values[name] = value; }
        }

        public bool Contains(string name)
        {
            return m_values.ContainsKey(name);
        }

        public T GetValueOrDefault<T>(string name)
        {
            return m_values.TryGetValue(name, out var value) && value is T typed ? typed : default(T);
        }

        public bool Remove(string name)
        {
            return m_values.Remove(name);
        }
    }
}
