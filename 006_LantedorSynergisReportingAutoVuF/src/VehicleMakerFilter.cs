/*
 * Vehicle make filter over the string metadata field "Vehicle Make". It mirrors the field's text
 * into VehicleMakerCriteria.Makers, and it is valid only while that text is non-blank.
 */
namespace Lantedor.Synergis.Reporting.AutoVu.Filters
{
    using Lantedor.LicensePlateManagement.Common.Enumerations;
    using Lantedor.Platform.Windows.Controls.TypedFields.TypedFieldItems;
    using Lantedor.Synergis.Windows.Data.Criterias;

    public class VehicleMakerFilter : SingleCustomFieldFilter
    {
        private readonly VehicleMakerCriteria m_vehicleMakerCriteria = new VehicleMakerCriteria();
        protected override Criteria Criteria => m_vehicleMakerCriteria;

        protected override string CustomFieldName => "Vehicle Make";
        protected override MetadataType CustomFieldType => MetadataType.String;

        public VehicleMakerFilter()
        {
            // reports require a selection
            IsStateValid = false;
        }

        protected override void CustomFieldFilterValueChangedHandler(object sender, TypedFieldEventArgs e)
        {
            // The cast throws if the field's value is neither a string nor null.
            m_vehicleMakerCriteria.Makers = (string)CustomFieldFilter.Value;
            // Validity is updated here, before the base handler sets Value to the criteria.
            RefreshValue();
        }

        protected override void InitializeValue()
        {
            var criteria = Value as VehicleMakerCriteria;
            // A null or other-typed Value leaves SavedValue null, so the field opens empty.
            SavedValue = criteria?.Makers;
            m_vehicleMakerCriteria.Makers = SavedValue;
            base.InitializeValue();
        }

        protected override void RefreshValue()
        {
            base.RefreshValue();
            // A null, empty or whitespace-only text keeps the filter invalid.
            IsStateValid = !string.IsNullOrWhiteSpace(m_vehicleMakerCriteria.Makers);
        }
    }
}
