// Stand-in for the host's Lantedor.Platform.Interfaces.LicensePlateManagement.IMlpiLocation; the host is not shipped.
namespace Lantedor.Platform.Interfaces.LicensePlateManagement
{
    /// <summary>
    /// A location (main zone) of a plate inventory rule.
    /// </summary>
    public interface IMlpiLocation
    {
        string GetName();
    }
}
