// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.DatastoreProxy.IMapMonitoring; the host is not shipped.
using System;
using System.Collections.Generic;
using Lantedor.Platform.Interfaces.Maps;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy
{
    /// <summary>
    /// The monitoring of a map: the alarms and events of its entities.
    /// </summary>
    public interface IMapMonitoring : IDisposable
    {
        event EventHandler ActiveAlarmsChanged;

        IEnumerable<Lantedor.Mapping.Interface.IMapObjectView> ActiveAlarms { get; }

        IMapHost Host { get; set; }

        bool MonitorClusteredEntities { get; set; }

        void Initialize(Lantedor.Workspace.IWorkspace workspace);

        int GetAlarmCount(Guid mapId);

        void ClearEntityMonitorFilter();

        void UpdateEntityMonitorFilter();

        void UpdateAlarmsNotifications();
    }
}
