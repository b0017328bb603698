// Stand-in for the host's Lantedor.Synergis.Common.Config.IEntityTypeCollectionData; the host is not shipped.
namespace Lantedor.Synergis.Common.Config
{
    /// <summary>
    /// A set of entity types (and sub-types).
    /// </summary>
    public interface IEntityTypeCollectionData
    {
    }
}
