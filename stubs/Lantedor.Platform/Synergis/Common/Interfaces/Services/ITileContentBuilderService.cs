// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.Services.ITileContentBuilderService; the host is not shipped.
namespace Lantedor.Synergis.Common.Interfaces.Services
{
    /// <summary>
    /// Builds the contents a tile shows for an entity or event fields.
    /// </summary>
    public partial interface ITileContentBuilderService
    {
    }
}
