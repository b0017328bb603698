// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.FileChache.FileCacheCategories; the host is not shipped.
namespace Lantedor.Synergis.Common.Interfaces.FileChache
{
    /// <summary>
    /// The categories of the file cache.
    /// </summary>
    public enum FileCacheCategories
    {
        None
    }
}
