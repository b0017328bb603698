// Stand-in for the map module's own Lantedor.Platform.Maps.Common.ArmingState, which was not shipped with the part.
namespace Lantedor.Platform.Maps.Common
{
    /// <summary>
    /// The arming states of an intrusion area.
    /// </summary>
    public enum ArmingState
    {
        Unknown
    }
}
