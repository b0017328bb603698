// Stand-in for the host's Lantedor.Synergis.Common.Enums.EntityBrowserSorting; the host is not shipped.
namespace Lantedor.Synergis.Common.Enums
{
    public enum EntityBrowserSorting
    {
        Name,
        Type
    }
}
