// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.Fields.FieldsCollection; the host is not shipped.
namespace Lantedor.Synergis.Common.Interfaces.Fields
{
    /// <summary>
    /// The fields of a report row that criteria are initialized from.
    /// </summary>
    public class FieldsCollection
    {
    }
}
