// Stand-in for the host's Lantedor.Windows.Forms.ICommittableControl; the host is not shipped.
namespace Lantedor.Windows.Forms
{
    /// <summary>
    /// A control whose changes are committed or rolled back by its host.
    /// </summary>
    public interface ICommittableControl
    {
    }
}
