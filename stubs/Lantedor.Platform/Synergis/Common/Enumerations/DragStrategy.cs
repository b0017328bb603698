// Stand-in for the host's Lantedor.Synergis.Common.Enumerations.DragStrategy; the host is not shipped.
namespace Lantedor.Synergis.Common.Enumerations
{
    public enum DragStrategy
    {
        None,
        Move,
        MoveAndResizeWidgets,
        MoveOnlyWidgets,
        ResizeBottomLeftWidgets,
        ResizeBottomRightWidgets,
        ResizeBottomWidgets,
        ResizeLeftWidgets,
        ResizeRightWidgets,
        ResizeTopLeftWidgets,
        ResizeTopRightWidgets,
        ResizeTopWidgets
    }
}
