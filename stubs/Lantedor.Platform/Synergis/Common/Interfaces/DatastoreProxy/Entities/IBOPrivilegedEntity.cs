// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOPrivilegedEntity; the host is not shipped.
namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBOPrivilegedEntity : IBOEntityWithPrivileges
    {
        bool IsAdministrator { get; }
    }
}
