// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBODevice; the host is not shipped.
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public partial interface IBODevice
    {
        bool IsInput { get; }

        bool IsOutput { get; }

        InputState InputState { get; }

        OutputState OutputState { get; }
    }
}
