/*
 * Maps a resize drag strategy to the widget edges it moves. Each predicate matches one side and
 * its two corners, so a corner strategy such as ResizeTopLeftWidgets answers true to two
 * predicates (IsLeft and IsUp). Any other strategy answers false to all four.
 */
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Platform.Windows.Controls.Dashboard.DragDrop
{
    /// <summary>
    /// Tells which edges of a widget a resize strategy moves.
    /// </summary>
    internal static class DragStrategyHelper
    {
        /// <summary>
        /// True for the left side and both left corners; IsRight, IsUp and IsDown follow the same
        /// pattern.
        /// </summary>
        public static bool IsLeft(DragStrategy strategy)
        {
            return strategy == DragStrategy.ResizeLeftWidgets || strategy == DragStrategy.ResizeTopLeftWidgets || strategy == DragStrategy.ResizeBottomLeftWidgets;
        }

        public static bool IsRight(DragStrategy strategy)
        {
            return strategy == DragStrategy.ResizeRightWidgets || strategy == DragStrategy.ResizeTopRightWidgets || strategy == DragStrategy.ResizeBottomRightWidgets;
        }

        public static bool IsUp(DragStrategy strategy)
        {
            return strategy == DragStrategy.ResizeTopWidgets || strategy == DragStrategy.ResizeTopLeftWidgets || strategy == DragStrategy.ResizeTopRightWidgets;
        }

        public static bool IsDown(DragStrategy strategy)
        {
            return strategy == DragStrategy.ResizeBottomWidgets || strategy == DragStrategy.ResizeBottomLeftWidgets || strategy == DragStrategy.ResizeBottomRightWidgets;
        }
    }
}
