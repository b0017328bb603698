// Stand-in for the host's Lantedor.Platform.Windows.Controls.TypedFields.TypedFieldItems.MetadataItem; the host is not shipped.
using System;

namespace Lantedor.Platform.Windows.Controls.TypedFields.TypedFieldItems
{
    /// <summary>
    /// A metadata field (Key) and the value searched; items with the same key, value and custom field are equal.
    /// </summary>
    public class MetadataItem
    {
        public MetadataItem(string key, string value, Guid customFieldGuid)
        {
            Key = key;
            Value = value;
            CustomFieldGuid = customFieldGuid;
        }

        public string Key { get; }

        public string Value { get; }

        public Guid CustomFieldGuid { get; }

        public override bool Equals(object obj) =>
            obj is MetadataItem other && other.Key == Key && other.Value == Value && other.CustomFieldGuid == CustomFieldGuid;

        public override int GetHashCode() => (Key, Value, CustomFieldGuid).GetHashCode();
    }
}
