// Stand-in for the host's Lantedor.LicensePlateManagement.Resources.Images.ResourceId; the host is not shipped.
namespace Lantedor.LicensePlateManagement.Resources.Images
{
    /// <summary>
    /// Ids of the license plate management resources (names, help files).
    /// </summary>
    public static class ResourceId
    {
        public const int LprReadsReportName = 1;

        public const int CriteriaHelpFile = 2;

        public const int ReportHelpFile = 3;
    }
}
