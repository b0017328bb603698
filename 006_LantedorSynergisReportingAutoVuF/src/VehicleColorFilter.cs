/*
 * Vehicle color filter over the string metadata field "Vehicle Color". It mirrors the field's text
 * into VehicleColorCriteria.Colors, and it is valid only while that text is non-blank.
 */
namespace Lantedor.Synergis.Reporting.AutoVu.Filters
{
    using Lantedor.LicensePlateManagement.Common.Enumerations;
    using Lantedor.Platform.Windows.Controls.TypedFields.TypedFieldItems;
    using Lantedor.Synergis.Windows.Data.Criterias;

    public class VehicleColorFilter : SingleCustomFieldFilter
    {
        private readonly VehicleColorCriteria m_vehicleColorCriteria = new VehicleColorCriteria();
        protected override Criteria Criteria => m_vehicleColorCriteria;

        protected override string CustomFieldName => "Vehicle Color";
        protected override MetadataType CustomFieldType => MetadataType.String;

        public VehicleColorFilter()
        {
            // reports require a selection
            IsStateValid = false;
        }

        protected override void CustomFieldFilterValueChangedHandler(object sender, TypedFieldEventArgs e)
        {
            // The cast throws if the field's value is neither a string nor null.
            m_vehicleColorCriteria.Colors = (string)CustomFieldFilter.Value;
            // Validity is updated here, before the base handler sets Value to the criteria.
            RefreshValue();
        }

        protected override void InitializeValue()
        {
            var criteria = Value as VehicleColorCriteria;
            // A null or other-typed Value leaves SavedValue null, so the field opens empty.
            SavedValue = criteria?.Colors;
            m_vehicleColorCriteria.Colors = SavedValue;
            base.InitializeValue();
        }

        protected override void RefreshValue()
        {
            base.RefreshValue();
            // A null, empty or whitespace-only text keeps the filter invalid.
            IsStateValid = !string.IsNullOrWhiteSpace(m_vehicleColorCriteria.Colors);
        }
    }
}
