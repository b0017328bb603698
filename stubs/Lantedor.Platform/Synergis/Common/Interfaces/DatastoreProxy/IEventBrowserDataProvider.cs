// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.DatastoreProxy.IEventBrowserDataProvider; the host is not shipped.
namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy
{
    public interface IEventBrowserDataProvider
    {
    }
}
