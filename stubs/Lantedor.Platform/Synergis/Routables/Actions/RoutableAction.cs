// Stand-in for the host's Lantedor.Synergis.Routables.Actions.RoutableAction; the host is not shipped.
namespace Lantedor.Synergis.Routables.Actions
{
    public partial class RoutableAction
    {
    }
}
