// Stand-in for the host's Lantedor.AccessControl.DataModel.AccessPointType; the host is not shipped.
namespace Lantedor.AccessControl.DataModel
{
    public enum AccessPointType
    {
        AccessPoint,
        AccessPointGroup
    }
}
