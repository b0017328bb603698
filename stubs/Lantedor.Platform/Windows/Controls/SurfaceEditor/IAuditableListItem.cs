// Stand-in for the host's Lantedor.Windows.Controls.SurfaceEditor.IAuditableListItem; the host is not shipped.
namespace Lantedor.Windows.Controls.SurfaceEditor
{
    /// <summary>
    /// An item of an edited list, known by its key in the audit trail.
    /// </summary>
    public interface IAuditableListItem
    {
        string Key { get; }
    }
}
