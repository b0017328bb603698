// Stand-in for the host's Lantedor.Platform.Interfaces.ContextualActions.ContextualActionItem; the host is not shipped.
namespace Lantedor.Platform.Interfaces.ContextualActions
{
    /// <summary>
    /// A contextual action offered in a context.
    /// </summary>
    public class ContextualActionItem
    {
    }
}
