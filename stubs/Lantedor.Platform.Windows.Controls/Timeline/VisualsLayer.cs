// Stand-in for the host's Lantedor.Platform.Windows.Controls.Timeline.VisualsLayer; the host is not shipped.
using System.Windows;
using System.Windows.Media;

namespace Lantedor.Platform.Windows.Controls.Timeline
{
    /// <summary>
    /// A layer of visuals drawn by the timeline.
    /// </summary>
    public class VisualsLayer : FrameworkElement
    {
        readonly VisualCollection m_children;

        public VisualsLayer()
        {
            m_children = new VisualCollection(this);
        }

        protected override int VisualChildrenCount => m_children.Count;

        protected override Visual GetVisualChild(int index) => m_children[index];

        public void AddChild(Visual visual)
        {
            m_children.Add(visual);
        }

        public void Clear()
        {
            m_children.Clear();
        }

        public void Dispose()
        {
        }
    }
}
