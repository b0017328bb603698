// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.ISupportColor; the host is not shipped.
using System.Windows.Media;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    /// <summary>
    /// An entity with a color.
    /// </summary>
    public interface ISupportColor
    {
        Color Color { get; }
    }
}
