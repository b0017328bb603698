// Stand-in for the host's Lantedor.Windows.Controls.SurfaceEditor.IPolygonCollection; the host is not shipped.
namespace Lantedor.Windows.Controls.SurfaceEditor
{
    /// <summary>
    /// The polygons of a surface editor.
    /// </summary>
    public interface IPolygonCollection
    {
    }
}
