/*
 * Toggles lockdown on a unit through a single bool-returning async call.
 */
using System.Threading.Tasks;

namespace Lantedor.Sentinel.Common.Interfaces.DeviceExtension
{
    public interface ISupportLockdown
    {
        Task<bool> EngageLockdownAsync(bool engage, bool onlyIfDifferent);
    }
}
