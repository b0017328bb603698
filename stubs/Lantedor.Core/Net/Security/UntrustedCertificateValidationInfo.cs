// Stand-in for the base library's Lantedor.Net.Security.UntrustedCertificateValidationInfo; the maker's base libraries are not shipped.
namespace Lantedor.Net.Security
{
    public partial class UntrustedCertificateValidationInfo
    {
    }
}
