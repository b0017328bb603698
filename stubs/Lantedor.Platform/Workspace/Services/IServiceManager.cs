// Stand-in for the host's Lantedor.Workspace.Services.IServiceManager; the host is not shipped.
namespace Lantedor.Workspace.Services
{
    /// <summary>
    /// The workspace's services by type.
    /// </summary>
    public interface IServiceManager
    {
        /// <summary>
        /// The service of the type, or null when the workspace has none.
        /// </summary>
        T Get<T>() where T : class;
    }
}
