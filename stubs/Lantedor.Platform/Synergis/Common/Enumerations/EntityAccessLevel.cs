// Stand-in for the host's Lantedor.Synergis.Common.Enumerations.EntityAccessLevel; the host is not shipped.
namespace Lantedor.Synergis.Common.Enumerations
{
    public enum EntityAccessLevel
    {
        View,
        Read,
        Edit,
        Modify
    }
}
