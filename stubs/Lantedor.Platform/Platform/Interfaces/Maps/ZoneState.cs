// Stand-in for the host's Lantedor.Platform.Interfaces.Maps.ZoneState; the host is not shipped.
namespace Lantedor.Platform.Interfaces.Maps
{
    /// <summary>
    /// The states of a zone.
    /// </summary>
    public enum ZoneState
    {
        Normal,
        Disconnected,
        CashTrap
    }
}
