// Stand-in for the host's Lantedor.Platform.Windows.Controls.TypedFields.TypedFieldItems.TypedFieldItemHelper; the host is not shipped.
using System.Collections.Generic;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform.Common.Core.CustomFields;
using Lantedor.Sentinel.Common.Interfaces.CustomFields;

namespace Lantedor.Platform.Windows.Controls.TypedFields.TypedFieldItems
{
    /// <summary>
    /// Builds the field items of the typed field filters.
    /// </summary>
    public static class TypedFieldItemHelper
    {
        public static TypedFieldItem CreateTypedFieldSearchItem(IWorkspace workspace, CustomField customField, string fieldName, object value)
        {
            return CreateTypedFieldSearchItem(workspace, customField.ValueType, fieldName, value);
        }

        public static TypedFieldItem CreateTypedFieldSearchItem(IWorkspace workspace, CustomFieldType type, string fieldName, object value)
        {
            return new TypedFieldItem { Name = fieldName, Type = type, Value = value };
        }

        /// <summary>
        /// A text field that suggests the known values as the user types.
        /// </summary>
        public static TypedFieldItem CreateTypedFieldSearchItemAutoSuggestion(IWorkspace workspace, CustomField customField, string fieldName, List<string> knownValues, string value, bool isSearch, bool allowFreeText)
        {
            return CreateTypedFieldSearchItemAutoSuggestion(workspace, fieldName, knownValues, value, isSearch, allowFreeText);
        }

        public static TypedFieldItem CreateTypedFieldSearchItemAutoSuggestion(IWorkspace workspace, string fieldName, List<string> knownValues, string value, bool isSearch, bool allowFreeText)
        {
            return new TypedFieldItem { Name = fieldName, Type = CustomFieldType.Text, Value = value };
        }
    }
}
