// Stand-in for the host's Lantedor.Platform.Windows.Controls.TypedFields.TypedFieldItems.TypedFieldItem; the host is not shipped.
using System;
using Lantedor.Sentinel.Common.Interfaces.CustomFields;

namespace Lantedor.Platform.Windows.Controls.TypedFields.TypedFieldItems
{
    /// <summary>
    /// One field of a typed field filter: its name, type (custom field Guid when it has one) and value.
    /// </summary>
    public class TypedFieldItem
    {
        private object m_value;

        public string Name { get; set; }

        public CustomFieldType Type { get; set; }

        public Guid GuidValue { get; set; }

        public object Value
        {
            get { return m_value; }
            set
            {
                m_value = value;
                ValueChanged?.Invoke(this, new TypedFieldEventArgs());
            }
        }

        public event EventHandler<TypedFieldEventArgs> ValueChanged;

        public event EventHandler<TypedFieldEventArgs> IsValidChanged;
    }
}
