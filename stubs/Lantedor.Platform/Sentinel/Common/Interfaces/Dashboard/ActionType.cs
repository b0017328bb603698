// Stand-in for the host's Lantedor.Sentinel.Common.Interfaces.Dashboard.ActionType; the host is not shipped.
namespace Lantedor.Sentinel.Common.Interfaces.Dashboard
{
    /// <summary>
    /// What a dashboard history (undo) entry did to its widget.
    /// </summary>
    public enum ActionType
    {
        Add,
        Remove
    }
}
