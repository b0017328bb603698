// Stand-in for the host's Lantedor.Synergis.Common.Enumerations.EntityType; the host is not shipped.
namespace Lantedor.Synergis.Common.Enumerations
{
    public enum EntityType
    {
        Camera
    }
}
