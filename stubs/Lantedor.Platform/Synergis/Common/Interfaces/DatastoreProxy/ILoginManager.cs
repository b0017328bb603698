// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.DatastoreProxy.ILoginManager; the host is not shipped.
namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy
{
    public partial interface ILoginManager
    {
        bool IsLoggedOn { get; }
    }
}
