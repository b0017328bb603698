using Lantedor.Synergis.Reporting.AutoVu.LprAnnotationField;

namespace Lantedor.Synergis.Reporting.AutoVu
{
    /// <summary>
    /// Base of the AutoVu reads reports, whose rows (federated sites included) merge into an
    /// <see cref="AutoVuFederatedReadsMergeReportResult"/>.
    /// </summary>
    public abstract class AutoVuFederatedReadsMergeReport : ReportBase
    {
        #region Constants

        /// <summary>
        /// The annotation fields that have their own search filter in the reads reports.
        /// </summary>
        protected const string VehicleType = AnnotationFieldPromotedAsSearchFilter.VehicleType;

        protected const string VehicleColor = AnnotationFieldPromotedAsSearchFilter.VehicleColor;

        protected const string VehicleMake = AnnotationFieldPromotedAsSearchFilter.VehicleMake;

        #endregion Constants

        #region Members

        /// <summary>
        /// The result the host merges the reads into, working on this report's proxy.
        /// </summary>
        public override ReportResult CreateReportResult()
        {
            return new AutoVuFederatedReadsMergeReportResult { Proxy = Proxy };
        }

        #endregion Members
    }
}
