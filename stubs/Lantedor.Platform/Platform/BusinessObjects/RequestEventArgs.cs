// Stand-in for the host's Lantedor.Platform.BusinessObjects.RequestEventArgs; the host is not shipped.
namespace Lantedor.Platform.BusinessObjects
{
    public partial class RequestEventArgs
    {
    }
}
