// Stand-in for the host's Lantedor.Sentinel.Common.Interfaces.Services.IEventService; the host is not shipped.
using Lantedor.Synergis.Common.Interfaces.Fields;

namespace Lantedor.Sentinel.Common.Interfaces.Services
{
    /// <summary>
    /// The event service of the workspace.
    /// </summary>
    public interface IEventService
    {
        bool CanBeDisplayedInTile(FieldsCollection fields);
    }
}
