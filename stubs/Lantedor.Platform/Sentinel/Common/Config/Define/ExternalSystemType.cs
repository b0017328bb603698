// Stand-in for the host's Lantedor.Sentinel.Common.Config.Define.ExternalSystemType; the host is not shipped.
namespace Lantedor.Sentinel.Common.Config.Define
{
    public enum ExternalSystemType
    {
        Invalid,
        Lantedor,
        Milestone,
        SevienTech
    }
}
