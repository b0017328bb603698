// Stand-in for the map module's own Lantedor.Platform.Maps.Monitoring.MapMonitoring, which was not shipped with the part.
using System;
using System.Collections.Generic;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;

namespace Lantedor.Platform.Maps.Monitoring
{
    /// <summary>
    /// The monitoring of the map a map host shows.
    /// </summary>
    public class MapMonitoring : IMapMonitoring
    {
        private readonly List<Lantedor.Mapping.Interface.IMapObjectView> m_activeAlarms = new List<Lantedor.Mapping.Interface.IMapObjectView>();

        private Lantedor.Workspace.IWorkspace m_workspace;

        public event EventHandler ActiveAlarmsChanged;

        public IEnumerable<Lantedor.Mapping.Interface.IMapObjectView> ActiveAlarms => m_activeAlarms;

        public IMapHost Host { get; set; }

        public bool MonitorClusteredEntities { get; set; }

        public void Initialize(Lantedor.Workspace.IWorkspace workspace)
        {
            m_workspace = workspace;
        }

        public int GetAlarmCount(Guid mapId)
        {
            return 0;
        }

        public void ClearEntityMonitorFilter()
        {
        }

        public void UpdateEntityMonitorFilter()
        {
        }

        public void UpdateAlarmsNotifications()
        {
        }

        public void Dispose()
        {
            m_activeAlarms.Clear();
        }
    }
}
