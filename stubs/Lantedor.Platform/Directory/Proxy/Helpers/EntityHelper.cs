// Stand-in for the host's Lantedor.Directory.Proxy.Helpers.EntityHelper; the host is not shipped.
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Directory.Proxy.Helpers
{
    public static class EntityHelper
    {
        /// <summary>
        /// The tooltip of an entity in maintenance mode; the name alone here.
        /// </summary>
        public static string GetEntityMaintenanceTooltip(IBOEntity entity, string name, IWorkspace workspace) => name;
    }
}
