// Stand-in for the host's Lantedor.Platform.Security.Utilities.ILoginEnvironment; the host is not shipped.
namespace Lantedor.Platform.Security.Utilities
{
    public partial interface ILoginEnvironment
    {
    }
}
