// Stand-in for the host's Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace (the client workspace); the host is not shipped.
namespace Lantedor.Epsilon.Common.Interfaces.Workspace
{
    public interface IWorkspace
    {
    }
}
