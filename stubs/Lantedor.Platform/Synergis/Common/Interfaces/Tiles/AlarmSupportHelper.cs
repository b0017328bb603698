// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.Tiles.AlarmSupportHelper; the host is not shipped.
namespace Lantedor.Synergis.Common.Interfaces.Tiles
{
    /// <summary>
    /// Builds the tile contents of alarms.
    /// </summary>
    public static partial class AlarmSupportHelper
    {
    }
}
