// Stand-in for the host's Lantedor.Platform.Windows.Controls.TypedFields.TypedFieldFilterBase; the host is not shipped.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Lantedor.Platform.Windows.Controls.Filters;
using Lantedor.Platform.Windows.Controls.TypedFields.TypedFieldItems;
using Lantedor.Sentinel.Common.Interfaces.CustomFields;

namespace Lantedor.Platform.Windows.Controls.TypedFields
{
    /// <summary>
    /// Base of the filters made of typed field items (one editor per field the user added from the menu).
    /// </summary>
    public class TypedFieldFilterBase : FilterBase
    {
        /// <summary>
        /// The string keys of the typed field filters' texts.
        /// </summary>
        public new enum Tag
        {
            Any,
            CountPlural,
            MakeDaseCaseFilterMetadataToolTipLine1,
            MakeDaseCaseFilterMetadataToolTipLine2
        }

        protected readonly ObservableCollection<TypedFieldItem> m_lstFilterView = new ObservableCollection<TypedFieldItem>();

        protected readonly TypedFieldFilter m_filter = new TypedFieldFilter();

        /// <summary>
        /// The field items shown.
        /// </summary>
        public IEnumerable<TypedFieldItem> FilterView => m_lstFilterView;

        public object ToolTipContent { get; set; }

        public virtual void RemoveTypedFieldItem(TypedFieldItem typedFieldItem)
        {
        }

        protected virtual bool IsSearchableType(CustomFieldType type, int extraValueType = 0) => true;

        /// <summary>
        /// Sets IsStateValid from the field items.
        /// </summary>
        protected void UpdateValidState()
        {
            IsStateValid = true;
        }
    }
}
