// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.AsyncResult; the host is not shipped.
namespace Lantedor.Synergis.Common.Interfaces
{
    public partial class AsyncResult
    {
    }
}
