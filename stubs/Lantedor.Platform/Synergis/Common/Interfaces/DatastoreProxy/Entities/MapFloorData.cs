// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.MapFloorData; the host is not shipped.
namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    /// <summary>
    /// A floor of a floors area, as a map stores it.
    /// </summary>
    public class MapFloorData
    {
        public string Abbreviation { get; set; }

        public int OrderPosition { get; set; }
    }
}
