// Stand-in for the host's Lantedor.Synergis.Common.Enumerations.AlarmState; the host is not shipped.
namespace Lantedor.Synergis.Common.Enumerations
{
    /// <summary>
    /// The alarm states of an intrusion area.
    /// </summary>
    public enum AlarmState
    {
    }
}
