// Stand-in for the host's Lantedor.Synergis.Common.Enumerations.ArmingState; the host is not shipped.
namespace Lantedor.Synergis.Common.Enumerations
{
    /// <summary>
    /// The arming states of an intrusion area.
    /// </summary>
    public enum ArmingState
    {
        Unknown
    }
}
