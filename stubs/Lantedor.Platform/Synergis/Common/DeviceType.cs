// Stand-in for the host's Lantedor.Synergis.Common.DeviceType; the host is not shipped.
namespace Lantedor.Synergis.Common
{
    public enum DeviceType
    {
        Unknown,
        Camera
    }
}
