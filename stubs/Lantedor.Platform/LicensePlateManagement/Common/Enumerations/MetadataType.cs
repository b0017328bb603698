// Stand-in for the host's Lantedor.LicensePlateManagement.Common.Enumerations.MetadataType; the host is not shipped.
namespace Lantedor.LicensePlateManagement.Common.Enumerations
{
    /// <summary>
    /// The kind of a metadata (annotation) field configured for plate reads.
    /// </summary>
    public enum MetadataType
    {
        String,
        AutoVuStudio
    }
}
