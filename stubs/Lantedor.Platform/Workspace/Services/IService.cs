// Stand-in for the host's Lantedor.Workspace.Services.IService; the host is not shipped.
namespace Lantedor.Workspace.Services
{
    /// <summary>
    /// A service of the workspace.
    /// </summary>
    public interface IService
    {
    }
}
