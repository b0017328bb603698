// Stand-in for the host's Lantedor.Synergis.Windows.Data.Fields.FieldCollection; the host is not shipped.
using Lantedor.Platform.Common.Workspace.Collaboration;

namespace Lantedor.Synergis.Windows.Data.Fields
{
    public class FieldCollection : IFieldCollection
    {
    }
}
