// Stand-in for the host's Lantedor.Synergis.Common.Config.IDirectoryConnection; the host is not shipped.
namespace Lantedor.Synergis.Common.Config
{
    public partial interface IDirectoryConnection
    {
    }
}
