// Stand-in for the host's Lantedor.Platform.Audit.IAuditable; the host is not shipped.
namespace Lantedor.Platform.Audit
{
    /// <summary>
    /// Marks an object whose properties are audited.
    /// </summary>
    public interface IAuditable
    {
    }
}
