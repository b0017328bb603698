// Stand-in for the map module's own Lantedor.Platform.Maps.MapObjects.MapObjectFactory, which was not shipped with the part.
using System;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;

namespace Lantedor.Platform.Maps.MapObjects
{
    /// <summary>
    /// Creates the map objects.
    /// </summary>
    public static class MapObjectFactory
    {
        /// <summary>
        /// Builds the map object of a stored map object of a map; null when it can't be built.
        /// </summary>
        public static T CreateMapObject<T>(IDatastoreProxy proxy, Guid mapId, Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IMapObject data) where T : class
        {
            return null;
        }
    }
}
