// Stand-in for the host's Lantedor.LicensePlateManagement.Common.Net.Connectivity.ConnectionScheme; the host is not shipped.
namespace Lantedor.LicensePlateManagement.Common.Net.Connectivity
{
    public enum ConnectionScheme
    {
        Sharp
    }
}
