// Stand-in for the host's Lantedor.Synergis.Common.Enumerations.Privilege; the host is not shipped.
namespace Lantedor.Synergis.Common.Enumerations
{
    public sealed partial class Privilege
    {
        public static readonly Privilege MapEditLayers = new Privilege(nameof(MapEditLayers));
    }
}
