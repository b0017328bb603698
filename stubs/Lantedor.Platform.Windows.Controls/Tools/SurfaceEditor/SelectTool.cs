// Stand-in for the host's Lantedor.Platform.Windows.Controls.Tools.SurfaceEditor.SelectTool; the host is not shipped.
namespace Lantedor.Platform.Windows.Controls.Tools.SurfaceEditor
{
    /// <summary>
    /// The designer tool that selects the items of the surface.
    /// </summary>
    public class SelectTool : DesignerTool
    {
    }
}
