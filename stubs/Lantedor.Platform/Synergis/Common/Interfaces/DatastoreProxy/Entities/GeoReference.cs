// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.GeoReference; the host is not shipped.
namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    /// <summary>
    /// How an image map is placed on the earth.
    /// </summary>
    public class GeoReference
    {
        public bool IsValid { get; set; }
    }
}
