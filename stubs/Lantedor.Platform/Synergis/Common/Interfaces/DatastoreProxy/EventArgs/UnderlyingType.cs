// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs.UnderlyingType; the host is not shipped.
namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs
{
    public enum UnderlyingType
    {
        String,
        Guid
    }
}
