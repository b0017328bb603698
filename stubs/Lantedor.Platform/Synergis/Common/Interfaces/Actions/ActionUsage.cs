// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.Actions.ActionUsage; the host is not shipped.
namespace Lantedor.Synergis.Common.Interfaces.Actions
{
    public enum ActionUsage
    {
        Monitorings,
        ClientEvents,
        ClientToEnterprise
    }
}
