// Stand-in for the host's Lantedor.Sentinel.Common.Interfaces.XmlBusinessObject types that the device-extension contracts (004) name; the host is not shipped.
namespace Lantedor.Sentinel.Common.Interfaces.XmlBusinessObject
{
    public interface IDoorAutoUnlockOverride
    {
    }

    public class GrantAccessArguments
    {
    }

    public enum AccessPointSide
    {
    }
}
