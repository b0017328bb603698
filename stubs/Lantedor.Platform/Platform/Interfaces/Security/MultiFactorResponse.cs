// Stand-in for the host's Lantedor.Platform.Interfaces.Security.MultiFactorResponse; the host is not shipped.
namespace Lantedor.Platform.Interfaces.Security
{
    public class MultiFactorResponse
    {
    }
}
