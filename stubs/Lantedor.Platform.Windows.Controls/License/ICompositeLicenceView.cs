// Stand-in for the host's Lantedor.Platform.Windows.Controls.License.ICompositeLicenceView; the host is not shipped.
namespace Lantedor.Platform.Windows.Controls.License
{
    public interface ICompositeLicenceView
    {
    }
}
