// Stand-in for the host's Lantedor.Platform.Setup.InitializedEventArgs; the host is not shipped.
namespace Lantedor.Platform.Setup
{
    public class InitializedEventArgs
    {
    }
}
