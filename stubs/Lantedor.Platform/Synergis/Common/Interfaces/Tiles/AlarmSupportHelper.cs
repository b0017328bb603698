// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.Tiles.AlarmSupportHelper; the host is not shipped.
using System;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Synergis.Common.Interfaces.Fields;

namespace Lantedor.Synergis.Common.Interfaces.Tiles
{
    /// <summary>
    /// Builds the tile contents of alarms.
    /// </summary>
    public static class AlarmSupportHelper
    {
        /// <summary>
        /// The tile content of an alarm; instanceId -1 means the alarm's current instance.
        /// </summary>
        public static ITileContentGroup GetTileAlarmContent(IWorkspace workspace, Guid alarmId, int instanceId = -1) => null;

        public static void HandleAlarmSingleClick(IMapObjectView view, IWorkspace workspace, Guid alarmId, int alarmState, int instanceId)
        {
        }
    }
}
