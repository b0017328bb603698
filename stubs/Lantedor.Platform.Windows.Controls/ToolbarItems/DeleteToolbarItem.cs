// Stand-in for the host's Lantedor.Platform.Windows.Controls.ToolbarItems.DeleteToolbarItem; the host is not shipped.
using System.Windows.Controls;
using Lantedor.Windows.Controls.SurfaceEditor;

namespace Lantedor.Platform.Windows.Controls.ToolbarItems
{
    /// <summary>
    /// The designer toolbar button that deletes the selected items of a surface editor.
    /// </summary>
    public class DeleteToolbarItem : Button
    {
        MapSurfaceEditor m_editor;

        public void Initialize(MapSurfaceEditor editor)
        {
            m_editor = editor;
        }
    }
}
