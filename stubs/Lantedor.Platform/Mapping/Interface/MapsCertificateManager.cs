// Stand-in for the host's Lantedor.Mapping.Interface.MapsCertificateManager; the host is not shipped.
namespace Lantedor.Mapping.Interface
{
    /// <summary>
    /// Decides which map server certificates are trusted.
    /// </summary>
    public static partial class MapsCertificateManager
    {
    }
}
