// Stand-in for the host's Lantedor.Synergis.Common.Enumerations.DeviceState; the host is not shipped.
namespace Lantedor.Synergis.Common.Enumerations
{
    /// <summary>
    /// The state an access point's device reports.
    /// </summary>
    public enum DeviceState
    {
    }
}
