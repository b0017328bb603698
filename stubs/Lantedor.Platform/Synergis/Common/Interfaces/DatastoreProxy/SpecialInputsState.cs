// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.DatastoreProxy.SpecialInputsState; the host is not shipped.
namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy
{
    public class SpecialInputsState
    {
    }
}
