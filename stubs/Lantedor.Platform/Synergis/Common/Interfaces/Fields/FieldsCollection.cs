// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.Fields.FieldsCollection; the host is not shipped.
namespace Lantedor.Synergis.Common.Interfaces.Fields
{
    /// <summary>
    /// The fields of an event or an entity (name, value, type).
    /// </summary>
    public class FieldsCollection
    {
    }
}
