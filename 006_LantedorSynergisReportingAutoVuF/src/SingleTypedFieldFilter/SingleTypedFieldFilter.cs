namespace Lantedor.Synergis.Reporting.AutoVu.Filters.SingleTypedFieldFilter
{
    using System.Windows.Controls;

    using Lantedor.Platform.Windows.Controls.TypedFields.TypedFieldItems;

    /// <summary>
    /// Shows the editor of a single typed field item as the content of a filter.
    /// </summary>
    public class SingleTypedFieldFilter : ContentControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SingleTypedFieldFilter"/> class.
        /// </summary>
        public SingleTypedFieldFilter(TypedFieldItem typedFieldItem)
        {
            Content = typedFieldItem;
        }
    }
}
