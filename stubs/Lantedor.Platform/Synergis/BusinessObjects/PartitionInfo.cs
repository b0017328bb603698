// Stand-in for the host's Lantedor.Synergis.BusinessObjects.PartitionInfo; the host is not shipped.
namespace Lantedor.Synergis.BusinessObjects
{
    /// <summary>
    /// The access of an entity to one partition.
    /// </summary>
    public class PartitionInfo
    {
        public bool HasAccess { get; set; }
    }
}
