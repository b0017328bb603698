// Stand-in for the host's Lantedor.Platform.Interfaces.Maps.ZoneArmingState; the host is not shipped.
namespace Lantedor.Platform.Interfaces.Maps
{
    /// <summary>
    /// The arming states of a zone.
    /// </summary>
    public enum ZoneArmingState
    {
        Disarmed,
        Armed,
        AlarmOn
    }
}
