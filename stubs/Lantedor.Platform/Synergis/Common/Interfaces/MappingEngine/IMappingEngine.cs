// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.MappingEngine.IMappingEngine; the host is not shipped.
namespace Lantedor.Synergis.Common.Interfaces.MappingEngine
{
    /// <summary>
    /// The mapping engine shared by the pages of the workspace.
    /// </summary>
    public partial interface IMappingEngine
    {
    }
}
