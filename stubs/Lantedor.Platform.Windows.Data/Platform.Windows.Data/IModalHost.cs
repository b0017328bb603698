// Stand-in for the host's Lantedor.Platform.Windows.Data.IModalHost; the host is not shipped.
namespace Lantedor.Platform.Windows.Data
{
    public interface IModalHost
    {
    }
}
