// Stand-in for the host's Lantedor.Windows.Controls.SurfaceEditor.MapSurfaceEditor; the host is not shipped.
using System.Windows.Controls;
using System.Windows.Media;

namespace Lantedor.Windows.Controls.SurfaceEditor
{
    /// <summary>
    /// The editing surface that a map overlay holds for drawing and selecting shapes.
    /// </summary>
    public class MapSurfaceEditor : Canvas
    {
        public bool IsEditable { get; set; }

        public double ItemOpacity { get; set; }

        public Color FillColor { get; set; }

        public Color StrokeColor { get; set; }

        public double StrokeThickness { get; set; }

        public void ClearSelections(bool notify)
        {
        }
    }
}
