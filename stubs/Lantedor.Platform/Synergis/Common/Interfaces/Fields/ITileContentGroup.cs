// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.Fields.ITileContentGroup; the host is not shipped.
namespace Lantedor.Synergis.Common.Interfaces.Fields
{
    /// <summary>
    /// The contents a tile shows.
    /// </summary>
    public partial interface ITileContentGroup
    {
    }
}
