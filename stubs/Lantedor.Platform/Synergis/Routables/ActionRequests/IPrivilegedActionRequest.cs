// Stand-in for the host's Lantedor.Synergis.Routables.ActionRequests.IPrivilegedActionRequest; the host is not shipped.
using Lantedor.Synergis.Routables.Actions;

namespace Lantedor.Synergis.Routables.ActionRequests
{
    /// <summary>
    /// A request that states the privileges its sender needs.
    /// </summary>
    public interface IPrivilegedActionRequest
    {
        void EvaluateSecurityParameters(IPrivilegeCheckContext securityContext, IActionRequestContext requestContext);
    }
}
