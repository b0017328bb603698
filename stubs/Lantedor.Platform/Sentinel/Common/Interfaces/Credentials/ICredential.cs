// Stand-in for the host's Lantedor.Sentinel.Common.Interfaces.Credentials.ICredential; the host is not shipped.
namespace Lantedor.Sentinel.Common.Interfaces.Credentials
{
    public interface ICredential
    {
    }
}
