// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.Fields.MapFieldsCollectionHelper; the host is not shipped.
namespace Lantedor.Synergis.Common.Interfaces.Fields
{
    /// <summary>
    /// Reads the fields of events about map entities.
    /// </summary>
    public static partial class MapFieldsCollectionHelper
    {
    }
}
