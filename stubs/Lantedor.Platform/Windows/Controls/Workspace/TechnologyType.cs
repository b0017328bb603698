// Stand-in for the host's Lantedor.Windows.Controls.Workspace.TechnologyType; the host is not shipped.
namespace Lantedor.Windows.Controls.Workspace
{
    /// <summary>
    /// The product family a task or report belongs to.
    /// </summary>
    public enum TechnologyType
    {
        LicensePlateManagement
    }
}
