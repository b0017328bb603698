using System.Linq;

namespace Lantedor.Synergis.Reporting.AutoVu.LprAnnotationField
{
    /// <summary>
    /// The LPR annotation fields promoted as search filters of their own (vehicle type, colour and make),
    /// named as in the metadata settings.
    /// </summary>
    public static class AnnotationFieldPromotedAsSearchFilter
    {
        public const string VehicleType = "Vehicle Type";

        public const string VehicleColor = "Vehicle Color";

        public const string VehicleMake = "Vehicle Make";

        private static readonly string[] s_promotedFields = { VehicleType, VehicleColor, VehicleMake };

        /// <summary>
        /// Whether the annotation already has its own search filter; names compare case-sensitively.
        /// </summary>
        public static bool IsAlreadyASearchFilter(string annotationName)
        {
            return s_promotedFields.Contains(annotationName);
        }
    }
}
