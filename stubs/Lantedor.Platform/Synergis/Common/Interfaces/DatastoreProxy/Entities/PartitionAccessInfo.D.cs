// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.PartitionAccessInfo; the host is not shipped.
namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public partial class PartitionAccessInfo
    {
        public bool CanEditState { get; set; }
    }
}
