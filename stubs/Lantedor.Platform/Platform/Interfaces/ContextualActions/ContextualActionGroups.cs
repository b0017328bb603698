// Stand-in for the host's Lantedor.Platform.Interfaces.ContextualActions.ContextualActionGroups; the host is not shipped.
namespace Lantedor.Platform.Interfaces.ContextualActions
{
    public enum ContextualActionGroups
    {
        Maintenance
    }
}
