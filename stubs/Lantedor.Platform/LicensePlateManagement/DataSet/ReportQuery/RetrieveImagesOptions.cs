// Stand-in for the host's Lantedor.LicensePlateManagement.DataSet.ReportQuery.RetrieveImagesOptions; the host is not shipped.
namespace Lantedor.LicensePlateManagement.DataSet.ReportQuery
{
    /// <summary>
    /// What a reads query returns of the read images.
    /// </summary>
    public enum RetrieveImagesOptions
    {
        JustMetadata
    }
}
