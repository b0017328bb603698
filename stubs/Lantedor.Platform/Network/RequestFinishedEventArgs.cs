// Stand-in for the host's Lantedor.Network.RequestFinishedEventArgs; the host is not shipped.
namespace Lantedor.Network
{
    public partial class RequestFinishedEventArgs
    {
    }
}
