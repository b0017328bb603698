/*
 * Vehicle type filter over the string metadata field "Vehicle Type". It mirrors the field's text
 * into VehicleTypeCriteria.Types, and it is valid only while that text is non-blank.
 */
namespace Lantedor.Synergis.Reporting.AutoVu.Filters
{
    using Lantedor.LicensePlateManagement.Common.Enumerations;
    using Lantedor.Platform.Windows.Controls.TypedFields.TypedFieldItems;
    using Lantedor.Synergis.Windows.Data.Criterias;

    public class VehicleTypeFilter : SingleCustomFieldFilter
    {
        private readonly VehicleTypeCriteria m_vehicleTypeCriteria = new VehicleTypeCriteria();
        protected override Criteria Criteria => m_vehicleTypeCriteria;

        protected override string CustomFieldName => "Vehicle Type";
        protected override MetadataType CustomFieldType => MetadataType.String;

        public VehicleTypeFilter()
        {
            // reports require a selection
            IsStateValid = false;
        }

        protected override void CustomFieldFilterValueChangedHandler(object sender, TypedFieldEventArgs e)
        {
            // The cast throws if the field's value is neither a string nor null.
            m_vehicleTypeCriteria.Types = (string)CustomFieldFilter.Value;
            // Validity is updated here, before the base handler sets Value to the criteria.
            RefreshValue();
        }

        protected override void InitializeValue()
        {
            var criteria = Value as VehicleTypeCriteria;
            // A null or other-typed Value leaves SavedValue null, so the field opens empty.
            SavedValue = criteria?.Types;
            m_vehicleTypeCriteria.Types = SavedValue;
            base.InitializeValue();
        }

        protected override void RefreshValue()
        {
            base.RefreshValue();
            // A null, empty or whitespace-only text keeps the filter invalid.
            IsStateValid = !string.IsNullOrWhiteSpace(m_vehicleTypeCriteria.Types);
        }
    }
}
