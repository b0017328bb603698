// Stand-in for the host's Lantedor.Platform.Common.Workspace.Collaboration.IFieldCollection; the host is not shipped.
namespace Lantedor.Platform.Common.Workspace.Collaboration
{
    /// <summary>
    /// The fields (columns) a report shows.
    /// </summary>
    public interface IFieldCollection
    {
    }
}
