/*
 * Lets unit configuration UI receive the workspace it runs in.
 */
using Lantedor.Epsilon.Common.Interfaces.Workspace;

namespace Lantedor.Sentinel.DeviceExtension
{
    public interface IWorkspaceUnitConfigUI
    {
        void SetWorkspace(IWorkspace workspace);
    }
}
