// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.ISupportColor; the host is not shipped.
namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    /// <summary>
    /// An entity with a color.
    /// </summary>
    public partial interface ISupportColor
    {
    }
}
