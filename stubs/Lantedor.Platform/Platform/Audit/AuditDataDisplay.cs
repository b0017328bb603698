// Stand-in for the host's Lantedor.Platform.Audit.AuditDataDisplay; the host is not shipped.
namespace Lantedor.Platform.Audit
{
    /// <summary>
    /// An audited change with its display text.
    /// </summary>
    public class AuditDataDisplay
    {
        public AuditDataDisplay(AuditData data, string display)
        {
            Data = data;
            Display = display;
        }

        public AuditData Data { get; }

        public string Display { get; }
    }
}
