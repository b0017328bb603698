// Stand-in for the host's Lantedor.Platform.Interfaces.Security.MultiFactorChallenge; the host is not shipped.
namespace Lantedor.Platform.Interfaces.Security
{
    public class MultiFactorChallenge
    {
    }
}
