// Stand-in for the host's Lantedor.Platform.Interfaces.DatastoreProxy.Workflows.DirectoryConnectionStatus; the host is not shipped.
namespace Lantedor.Platform.Interfaces.DatastoreProxy.Workflows
{
    public enum DirectoryConnectionStatus
    {
        Ok,
        IsConnecting
    }
}
