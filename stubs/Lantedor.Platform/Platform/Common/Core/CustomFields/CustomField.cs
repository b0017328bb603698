// Stand-in for the host's custom field definition of Lantedor.Platform.Common.Core.CustomFields; the host is not shipped.
using Lantedor.Sentinel.Common.Interfaces.CustomFields;

namespace Lantedor.Platform.Common.Core.CustomFields
{
    public class CustomField
    {
        public CustomFieldType ValueType { get; set; }

        public object DefaultValue { get; set; }
    }
}
