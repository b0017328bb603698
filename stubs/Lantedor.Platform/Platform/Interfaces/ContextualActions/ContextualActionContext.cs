// Stand-in for the host's Lantedor.Platform.Interfaces.ContextualActions.ContextualActionContext; the host is not shipped.
namespace Lantedor.Platform.Interfaces.ContextualActions
{
    /// <summary>
    /// Where the contextual actions are asked for (a map, a configuration page...).
    /// </summary>
    public abstract class ContextualActionContext
    {
    }
}
