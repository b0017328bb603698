/*
 * Carries the state of one dashboard drag: the widget, how it is dragged, where it started and its
 * initial grid span, as DragAdorner.UpdatePosition reads them.
 */
using System.Windows;
using Lantedor.Sentinel.Common.Interfaces.Dashboard;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Platform.Windows.Controls.Dashboard.DragDrop
{
    internal class DragData
    {
        public IWidget Widget { get; set; }
        public DragStrategy Strategy { get; set; }
        /// <summary>
        /// For a move, the pointer minus Offset gives the copy's top-left.
        /// </summary>
        public Point Offset { get; set; }
        public Point TopLeft { get; set; }

        // Keep the initial values
        public int InitialRow { get; set; }
        public int InitialCol { get; set; }
        public int InitialRowSpan { get; set; }
        public int InitialColSpan { get; set; }

        public bool IsAdding { get; set; }

        public DragData() { }

        public DragData(IWidget widget, DragStrategy strategy, Point offset)
        {
            Widget = widget;
            Strategy = strategy;
            Offset = offset;
        }
    }
}
