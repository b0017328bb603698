/*
 * Base class for filters on one metadata field. It looks up, in the license plate management
 * report settings, the entry whose name and type match the subclass, builds an auto-suggest typed
 * field from its known values and shows it as Content. Each edit runs the subclass handler first
 * and then sets Value to the subclass's criteria object. Subclasses set SavedValue before calling
 * the base InitializeValue so the new field opens with the saved text.
 */
namespace Lantedor.Synergis.Reporting.AutoVu.Filters
{
    using System.Linq;

    using Lantedor.Directory.Proxy.Helpers;
    using Lantedor.LicensePlateManagement.Common.Enumerations;
    using Lantedor.Synergis.Common.Interfaces.XmlBusinessObject;
    using Lantedor.Platform.Windows.Controls.Filters;
    using Lantedor.Platform.Windows.Controls.TypedFields;
    using Lantedor.Platform.Windows.Controls.TypedFields.TypedFieldItems;
    using Lantedor.Synergis.Windows.Data.Criterias;

    /// <summary>
    /// Filter to handle metadata filtering like vehicle color & maker
    /// </summary>
    public abstract class SingleCustomFieldFilter : FilterBase
    {
        // Control
        protected TypedFieldItem CustomFieldFilter;
        /// <summary>
        /// The object published as Value after each edit; the subclasses return one fixed instance.
        /// </summary>
        protected abstract Criteria Criteria { get; }
        /// <summary>
        /// Compared case-sensitively with the metadata entry's FieldName.
        /// </summary>
        protected abstract string CustomFieldName { get; }
        protected abstract void CustomFieldFilterValueChangedHandler(object sender, TypedFieldEventArgs e);
        protected abstract MetadataType CustomFieldType { get; }
        protected string SavedValue { get; set; }

        /// <summary>
        /// Detaches the edit handler from the current field before base disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (CustomFieldFilter != null)
                    CustomFieldFilter.ValueChanged -= OnCustomFieldFilterValueChanged;

                base.Dispose(true);
            }
        }
        private void OnCustomFieldFilterValueChanged(object sender, TypedFieldEventArgs e)
        {
            // The handler runs first so the criteria holds the new text before it is published.
            CustomFieldFilterValueChangedHandler(sender, e);
            Value = Criteria;
        }

        protected override void InitializeValue()
        {
            InitializeField();
        }

        private void InitializeField()
        {
            // When no matching metadata exists, no field is built and Content is left as it was.
            if (TryGetCustomFieldMetadata(out var customFieldMetadata))
            {
                // Sorts the settings' own list of known values in place, so suggestions appear in
                // sorted order.
                customFieldMetadata?.KnownValues?.Sort();
                // SavedValue is the starting text of the field, so it must be set before this
                // call.
                CustomFieldFilter = TypedFieldItemHelper.CreateTypedFieldSearchItemAutoSuggestion(Workspace, customFieldMetadata.FieldName,
                    customFieldMetadata.KnownValues, SavedValue, true, true);
                CustomFieldFilter.ValueChanged += OnCustomFieldFilterValueChanged;
                var filter = new SingleTypedFieldFilter.SingleTypedFieldFilter(CustomFieldFilter);
                Content = filter;

            }
        }
        private bool TryGetCustomFieldMetadata(out Metadata customFieldMetadata)
        {
            customFieldMetadata = null;

            // A null anywhere along this chain gives no settings, and the lookup below reports
            // false.
            var licenseXml = Proxy?.EntityManager.SystemConfiguration?.GetLicensePlateManagementSettings();

            if (licenseXml?.ReportSettings?.MetadataValues == null)
                return false;

            // SingleOrDefault throws if two entries share both the name and the type, and returns
            // null if none match.
            customFieldMetadata = licenseXml.ReportSettings.MetadataValues.SingleOrDefault(
                m => m.FieldName.Equals(CustomFieldName) && m.Type.Equals(CustomFieldType));

            return customFieldMetadata != null;
        }
    }
}
