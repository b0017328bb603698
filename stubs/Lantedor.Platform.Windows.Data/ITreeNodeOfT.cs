// Stand-in for the host's Lantedor.Synergis.Windows.Data.ITreeNode; the host is not shipped.
namespace Lantedor.Synergis.Windows.Data
{
    /// <summary>
    /// A node of a tree of items (browser items, event trees).
    /// </summary>
    public interface ITreeNode<T>
    {
    }
}
