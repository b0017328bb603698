// Stand-in for the map module's own Lantedor.Platform.Maps.MapObjects.IntrusionAreaMapState, which was not shipped with the part.
using Lantedor.Platform.Maps.Common;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Platform.Maps.MapObjects
{
    /// <summary>
    /// The states an intrusion area shows on a map. Each value declares its default color, its
    /// section and whether it is shown, which IntrusionAreaMapStatesHelper reads.
    /// </summary>
    public enum IntrusionAreaMapState
    {
        [Color(255, 128, 128, 128)]
        [ParentEnumeration(typeof(IntrusionAreaStateSection), (int)IntrusionAreaStateSection.Unknown)]
        [Enumeration(Visible = true)]
        Unknown
    }
}
